/*
 * Drives league mode end to end through the Play and Host helpers. Run takes scripted commands
 * such as tapping an image or show, and the text it returns is searched for quoted labels and
 * sprite names. PassTheWait skips the one-hour wait between matches by editing the protobuf file
 * the league is saved in. The later tests call LeagueController directly to check the ranking
 * order and when the next match opens.
 */
using System;
using System.IO;
using System.Linq;
using ProtoBuf;
using ProtoModels;
using UnityEngine;
using Xunit;

public class LeagueTests
{
	/// <summary>
	/// Moves the saved league's next-match time to now, then restarts so the league is read again.
	/// </summary>
	static void PassTheWait()
	{
		var path = Path.Combine(Application.persistentDataPath, "league.bytes");
		LeagueModel model;
		// The read stream is closed before File.Create truncates and rewrites the same path.
		using(var file = File.OpenRead(path))
			model = Serializer.Deserialize<LeagueModel>(file);
		model.nextMatchTicks = DateTime.UtcNow.Ticks;
		using(var file = File.Create(path))
			Serializer.Serialize(file, model);
		Play.Restart();
	}

	[Fact]
	public void CreatePlayReportWaitAndFinishALeague()
	{
		Play.Fresh();
		Host.Start();
		Host.Wait(1);
		var shown = Play.Run("tap league-button.png", "tap flag-france.png", "show");
		// After each restart the test reads LeagueController.instance again instead of keeping
		// this reference.
		var league = LeagueController.instance;
		Assert.Contains("\"Matches Remaining: 7\"", shown);
		Assert.Contains("\"Wins\"", shown);
		Assert.Contains("\"Points\"", shown);
		Assert.DoesNotContain("up-arrow.png", shown);
		Assert.DoesNotContain("down-arrow.png", shown);
		foreach(var member in league.CreateListSortedByRank()) {
			Assert.Contains("\"" + member.name + "\"", shown);
			Assert.Contains(GameConstants.Instance.FlagsFilenames[member.flag], shown);
		}
		var opponent = league.NextOpponent();
		Play.Run("tap play-button.png");
		Assert.Equal("MatchScene", Application.loadedLevelName);
		var parameters = MatchController.InitParameters;
		Assert.Equal(MatchController.GameMode.GameModeLeague, parameters.gameMode);
		Assert.Equal(opponent.flag, parameters.player2Flag);
		Assert.Equal(opponent.difficulty, (int)parameters.difficulty);

		Play.Finish(2, 0);
		shown = Play.Run("tap league-button.png", "show");
		// A round gives one win per match, four in all, and the human's 2-0 win is one of them.
		// The beaten opponent gets neither a win nor points.
		Assert.Equal(4, league.CreateListSortedByRank().Sum(m => m.wins));
		Assert.Equal(1, league.HumanPlayer().wins);
		Assert.Equal((0, 0), (opponent.wins, opponent.points));
		Assert.Contains("\"Matches Remaining: 6\"", shown);
		Assert.Contains("up-arrow.png", shown);
		Assert.Contains("down-arrow.png", shown);
		Assert.Contains("sprite clock-icon.png", shown);
		// The countdown starts at just under an hour, so right after the match it reads 59:5
		// followed by one more seconds digit.
		Assert.Contains("\"59:5", shown);
		// The message ends in a seconds count that keeps changing, so its two halves are checked
		// separately.
		Assert.Contains("\"Next Match will be active in 59 minutes and ", Play.Run("tap play-button.png", "show"));
		Assert.Contains(" seconds! (Arcade mode is always active)\"", Host.Show());

		PassTheWait();
		Host.Start();
		Host.Wait(1);
		league = LeagueController.instance;
		Assert.Contains("\"Matches Remaining: 6\"", Play.Run("tap league-button.png", "show"));
		Play.Run("tap play-button.png");
		Assert.Equal("MatchScene", Application.loadedLevelName);
		// The remaining rounds are reported straight to the controller until none remain. The
		// match scene already loaded is then finished 2-0 to end the league.
		while(league.MatchesRemaining() > 0) {
			league.ReportGameScore(0, 2);
			league.AdvanceToNextRound();
		}
		shown = Play.Finish(2, 0);
		Assert.True(league.isLeagueOver());
		// RankForMember is zero-based, so rank 0 shows as 1 Place.
		Assert.Contains("\"Tournament Completed! Ranking: " + (league.RankForMember(league.HumanPlayer()) + 1) + " Place\"", shown);

		Assert.Equal("MenuScene", Application.loadedLevelName);
		shown = Play.Run("tap league-button.png", "show");
		Assert.Contains("\"League complete\"", shown);
		Assert.Contains("\"Rank: " + (league.RankForMember(league.HumanPlayer()) + 1) + " place\"", shown);
		Play.Run("tap restart-button.png");
		Assert.Equal(0, league.MemberCount());
		Assert.Contains("button flag-france.png", Play.Run("tap league-button.png", "show"));
	}

	[Fact]
	public void LeavingALeagueMatchGivesTheOpponentTheWin()
	{
		Play.Fresh();
		Host.Start();
		Host.Wait(1);
		Play.Run("tap league-button.png", "tap flag-france.png");
		var opponent = LeagueController.instance.NextOpponent();
		Play.Run("tap play-button.png", "tap pause-button.png", "tap menu-button.png", "tap ok-button.png");
		Assert.Contains("\"Matches Remaining: 6\"", Play.Run("tap league-button.png", "show"));
		// Leaving counts as a loss for the human: the opponent gets one win and two points, and
		// one match is used up.
		Assert.Equal((1, 2), (opponent.wins, opponent.points));
	}

	[Fact]
	public void RankingIsByWinsThenPoints()
	{
		Play.Fresh();
		var league = LeagueController.instance;
		league.CreateLeagueWithFlag(0);
		// members[5] and [7] both have 2 wins, and [5] also has 5 points, so it ranks first. [3]
		// has 9 points but no wins, so it falls behind both, at zero-based rank 2.
		var members = league.CreateListSortedByRank();
		members[7].wins = 2;
		members[5].wins = 2;
		members[5].points = 5;
		members[3].points = 9;
		var ranked = league.CreateListSortedByRank();
		Assert.Equal(new[] { members[5], members[7], members[3] }, ranked.Take(3));
		Assert.Equal(1, league.RankForMember(members[7]));
		Assert.Equal(2, league.RankForMember(members[3]));
	}

	[Fact]
	public void NextMatchOpensAnHourAfterTheLastOneStarted()
	{
		Play.Fresh();
		var league = LeagueController.instance;
		league.CreateLeagueWithFlag(0);
		Assert.True(league.isNextMatchActive());
		league.AdvanceToNextRound();
		Assert.False(league.isNextMatchActive());
		// Advancing starts a wait of one hour, so just afterwards between 59.9 and 60 minutes
		// remain.
		Assert.InRange(league.TimeTillNextMatchActive().TotalMinutes, 59.9, 60);
		PassTheWait();
		Assert.True(LeagueController.instance.isNextMatchActive());
	}
}
