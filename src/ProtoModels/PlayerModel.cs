/*
 * The player's progress saved in player.bytes: tutorial flags, game counts, the score behind the
 * rank, coins and owned tournament numbers.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace ProtoModels {
	[ProtoContract]
	public class PlayerModel {
		[ProtoMember(1)] public bool shownTutorial;
		[ProtoMember(2)] public bool shownMainMenuTutorial;
		[ProtoMember(3)] public int leagueGamesPlayed;
		[ProtoMember(4)] public int arcadeGamesPlayed;
		[ProtoMember(5)] public int score;
		[ProtoMember(6)] public int coins;
		[ProtoMember(7)] public bool playerLikedFacebookPage;
		/// <summary>
		/// Initialised here, so the new model that SaveFile.Load returns when the file is missing
		/// has an empty list rather than null.
		/// </summary>
		[ProtoMember(8)] public List<int> ownedTournaments = new List<int>();
	}
}
