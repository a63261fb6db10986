/*
 * Tests tournaments: buying entries with coins and playing a cup through the UI, then medal rules
 * through TournamentController directly. Menu starts the host online and waits one second so the
 * splash reaches the menu before any tap.
 */
using UnityEngine;
using Xunit;

public class TournamentTests
{
	static void Menu()
	{
		Play.Fresh();
		Host.Start();
		Host.Wait(1);
	}

	[Fact]
	public void BuyingTakesThePriceOnlyWhenTheCoinsAreEnough()
	{
		Menu();
		var settings = PlayerSettings.instance;
		settings.Model.coins = 7;
		// Run returns the output of its last command, so "show" comes last. Token 2 costs 5, so 7
		// coins leave 2, and it owns tournament index 1.
		Assert.Contains("\"Buy Masters for 5 coins?\"", Play.Run("tap tournament-button.png", "tap tournament-token-2.png", "show"));
		Play.Run("tap ok-button.png");
		Assert.Equal(2, settings.Model.coins);
		Assert.True(PlayerInventory.instance.isTournamentOwned(1));
		// With only 2 coins token 3 is refused, coins stay at 2 and index 2 stays unowned.
		Assert.Contains("\"Not enough coins! ", Play.Run("tap tournament-token-3.png", "show"));
		Play.Run("tap ok-button.png");
		Assert.Equal(2, settings.Model.coins);
		Assert.False(PlayerInventory.instance.isTournamentOwned(2));
	}

	[Fact]
	public void PlayLoseThenWinTheCupForAGoldMedal()
	{
		Menu();
		var tournament = TournamentController.instance;
		var shown = Play.Run("tap tournament-button.png", "tap tournament-token-1.png", "tap flag-france.png", "show");
		Assert.Equal("TournamentScene", Application.loadedLevelName);
		foreach(var member in tournament.MembersInRound(0))
			Assert.Contains("\"" + member.name + "\"", shown);
		// Back asks before forfeiting; cancel keeps the tournament so play can follow.
		Assert.Contains("\"Forfit Tournament and go back?\"", Play.Run("tap back-arrow.png", "show"));
		Play.Run("tap cancel-button.png", "tap play-button.png");
		// Losing the first match eliminates the player in the quarter-final and removes the play
		// button.
		Play.Finish(0, 2);
		Assert.Equal("TournamentScene", Application.loadedLevelName);
		Assert.True(Play.Shows("\"Eliminated in the quarter-final\""));
		Assert.Null(Host.FindButton("play-button.png"));
		Play.Run("tap back-arrow.png");
		Assert.Equal("MenuScene", Application.loadedLevelName);

		Play.Run("tap tournament-button.png", "tap tournament-token-1.png", "tap flag-france.png");
		for(int round = 1; round <= TournamentController.Rounds; round++) {
			// The opponent is read before play so the match parameters can be checked against its
			// flag and difficulty.
			var opponent = tournament.NextOpponent();
			Play.Run("tap play-button.png");
			var parameters = MatchController.InitParameters;
			Assert.Equal(MatchController.GameMode.GameModeTournament, parameters.gameMode);
			Assert.Equal(opponent.flag, parameters.player2Flag);
			Assert.Equal(opponent.difficulty, (int)parameters.difficulty);
			Play.Finish(2, 0);
			Assert.Equal("TournamentScene", Application.loadedLevelName);
			// Each 2–0 win must place the human in the next round's members.
			Assert.Contains(tournament.HumanPlayer(), tournament.MembersInRound(round));
		}
		Assert.True(Play.Shows("\"Champion!\""));
		Play.Run("tap back-arrow.png", "tap tournament-button.png");
		// Token 1 is tournament index 0, so the cup won above adds one gold there.
		Assert.Equal(1, tournament.scoreForTournament(0).gold);
		Assert.True(Play.Shows("text \"1\""));
	}

	[Theory]
	[InlineData(2, 0, 1, 0)]
	[InlineData(1, 0, 0, 1)]
	[InlineData(0, 0, 0, 0)]
	public void MedalFollowsTheLastRoundReached(int wins, int gold, int silver, int bronze)
	{
		Play.Fresh();
		var tournament = TournamentController.instance;
		// With wins 1, round 0 is reported 2–0 and each later round 0–2 until
		// isTournamentComplete, and the table expects one silver.
		tournament.CreateTournament(0, 0);
		for(int round = 0; !tournament.isTournamentComplete(); round++)
			tournament.ReportHumanScore(round < wins ? 2 : 0, round < wins ? 0 : 2);
		var score = tournament.scoreForTournament(0);
		Assert.Equal(new[] { gold, silver, bronze }, new[] { score.gold, score.silver, score.bronze });
	}
}
