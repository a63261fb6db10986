/*
 * Loads the player model from player.bytes on first use and saves it on request. It also turns the
 * model's score into one of seven ranks, with progress toward the next rank.
 */
using UnityEngine;
using ProtoModels;

public class PlayerSettings : BehaviourSingleton<PlayerSettings> {
	static readonly int[] rankScores = { 0, 200, 500, 1000, 2000, 4000, 8000 };
	static readonly string[] rankNames = { "Ball Boy", "Rookie", "Club Player", "Challenger", "Pro", "Champion", "Legend" };

	PlayerModel model;

	public PlayerModel Model {
		get {
			if (model == null) {
				model = SaveFile.Load<PlayerModel>("player.bytes");
			}
			return model;
		}
	}

	public void Save() {
		SaveFile.Save("player.bytes", Model);
	}

	public int Rank() {
		int rank = 0;
		// Climbs the thresholds while the score reaches the next one. For example, 650 gives rank
		// 2, since 650 ≥ 500 but 650 < 1000.
		while (rank + 1 < rankScores.Length && Model.score >= rankScores[rank + 1]) {
			rank++;
		}
		return rank;
	}

	public bool isMaxRankReached() {
		return Rank() == rankScores.Length - 1;
	}

	public float RankProgress() {
		if (isMaxRankReached()) {
			return 1f;
		}
		int rank = Rank();
		// The fraction of the way through the current band: for 650 this is (650 - 500) / (1000 -
		// 500) = 0.3.
		return (float)(Model.score - rankScores[rank]) / (rankScores[rank + 1] - rankScores[rank]);
	}

	public string NameForRank(int rank) {
		return rankNames[rank];
	}

	public bool CanAskForRateAppOnStart() {
		int games = Model.leagueGamesPlayed + Model.arcadeGamesPlayed;
		// True after every fifth game in total (5, 10 and so on), never at 0.
		return games > 0 && games % 5 == 0;
	}
}
