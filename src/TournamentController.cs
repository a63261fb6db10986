using UnityEngine;
using System.Collections.Generic;
using ProtoModels;

/// <summary>
/// Knock-out of the human and seven AI members over three rounds, saved in tournament.bytes with
/// the medals won. The human is always the first member.
/// </summary>
public class TournamentController : BehaviourSingleton<TournamentController> {
	public enum Tournaments {
		ClubCup,
		Masters,
		GrandSlam
	}

	public const int Rounds = 3;

	private TournamentModel model;

	public static string TokenFilenameForTournament(Tournaments tournament)
	{
		return "tournament-token-" + ((int)tournament + 1) + ".png";
	}

	private TournamentModel Model {
		get {
			if(model == null) {
				model = SaveFile.Load<TournamentModel>("tournament.bytes");
			}
			return model;
		}
	}

	private void Save()
	{
		SaveFile.Save("tournament.bytes", Model);
	}

	public void CreateTournament(int type, int flag)
	{
		Model.type = type;
		model.round = 0;
		model.members.Clear();
		model.members.Add(new TournamentMemberDAO { name = "You", flag = flag, isHuman = true });
		foreach(int other in LeagueController.RandomFlagsExcept(flag, 7)) {
			model.members.Add(new TournamentMemberDAO { name = GameConstants.Instance.CountryNames[other], flag = other, difficulty = type + 1 });
		}
		Save();
	}

	public bool IsTournamentCreated()
	{
		return Model.members.Count > 0;
	}

	public bool isTournamentComplete()
	{
		return IsTournamentCreated() && (HumanPlayer().reached < model.round || model.round == Rounds);
	}

	/// <summary>
	/// The round being played (0 quarter-final, 1 semi-final, 2 final), Rounds once decided.
	/// </summary>
	public int CurrentRound()
	{
		return Model.round;
	}

	/// <summary>
	/// Who got into the round, in bracket order; Rounds gives the champion.
	/// </summary>
	public List<TournamentMemberDAO> MembersInRound(int round)
	{
		return Model.members.FindAll(m => m.reached >= round);
	}

	public TournamentMemberDAO HumanPlayer()
	{
		return Model.members[0];
	}

	public TournamentMemberDAO NextOpponent()
	{
		return MembersInRound(Model.round)[1];
	}

	public TournamentScoreModel scoreForTournament(int type)
	{
		while(Model.scores.Count <= type) {
			model.scores.Add(new TournamentScoreModel());
		}
		return model.scores[type];
	}

	/// <summary>
	/// Decides the current round: the human's pair (always the first) by the score, the others at
	/// random weighted by difficulty. When the human is out or champion, the medal is counted.
	/// </summary>
	public void ReportHumanScore(int human, int opponent)
	{
		List<TournamentMemberDAO> playing = MembersInRound(Model.round);
		for(int i = 0; i < playing.Count; i += 2) {
			TournamentMemberDAO a = playing[i], b = playing[i + 1];
			bool aWins = a.isHuman ? human > opponent : Random.Range(0, a.difficulty + b.difficulty) < a.difficulty;
			(aWins ? a : b).reached++;
		}
		model.round++;
		if(isTournamentComplete()) {
			TournamentScoreModel score = scoreForTournament(model.type);
			int reached = HumanPlayer().reached;
			if(reached == Rounds) {
				score.gold++;
			} else if(reached == Rounds - 1) {
				score.silver++;
			} else if(reached == Rounds - 2) {
				score.bronze++;
			}
		}
		Save();
	}
}
