/*
 * Plays matches in MatchScene through the Play and Host helpers. The human paddle moves with
 * paddle x z commands, and time passes through Host.Wait or single Engine.Frame calls. Outcomes
 * are read from Debug.lines, the text Host.Show returns, Time.timeScale, the loaded scene and the
 * saved PlayerSettings model. Match puts the mode, a difficulty that defaults to hard and
 * player2Flag 1 into InitParameters before loading the scene.
 */
using UnityEngine;
using Xunit;
using Mode = MatchController.GameMode;

public class MatchTests
{
	static MatchController Match(Mode mode, PlayerInventory.Item difficulty = PlayerInventory.Item.HardModeItem)
	{
		MatchController.InitParameters = new MatchController.MatchParameters { gameMode = mode, difficulty = difficulty, player2Flag = 1 };
		Play.Load("MatchScene");
		return MatchController.Find();
	}

	[Fact]
	public void ServeIsReturnedAndTheMissedBallGivesTheAIThePoint()
	{
		Play.Fresh();
		var match = Match(Mode.GameModeArcade);
		Host.Wait(5);
		// The paddle is pulled back to z -13.5 and swung forward to -11 to serve. It is then moved
		// out to x 3.5, so the AI's return is missed.
		Play.Run("paddle 0 -13.5");
		Host.Wait(1);
		Play.Run("paddle -0.5 -11");
		Host.Wait(0.5f);
		Play.Run("paddle 3.5 -11");
		Host.Wait(4.5f);
		Assert.Contains("Num shots in point1", Debug.lines);
		Assert.Contains("points 0-1, games 0-0", Host.Show());
		Assert.True(Play.Shows("text \"0\" ") && Play.Shows("text \"15\" "));
		Assert.True(Play.Shows("text \"0 - 15\""));
		Host.Wait(2);
		Assert.Equal(-1, match.ServeSide);
		Assert.True(match.isBallInGame);
	}

	[Fact]
	public void SwingSpeedIsTheMoveOverTheFrameTime()
	{
		Play.Fresh();
		Match(Mode.GameModeArcade);
		Host.Wait(5);
		Play.Run("paddle 0.4 -12.5");
		Host.Wait(1);
		Play.Run("paddle 0.4 -12", "paddle 0.4 -11.5");
		// Half a metre in a frame of 1/60 s.
		Assert.Contains(Debug.lines, line => line.StartsWith("Speed: ") && line.EndsWith(", 30.0)"));
	}

	static string Paddle(float x, float z)
	{
		// The invariant culture writes the decimal point as a dot whatever the machine's culture,
		// matching the paddle commands written out elsewhere.
		return string.Format(System.Globalization.CultureInfo.InvariantCulture, "paddle {0} {1}", x, z);
	}

	[Fact]
	public void ExpertReturnsAWideServeButMissesADeepShotToTheFarCorner()
	{
		Play.Fresh();
		var match = Match(Mode.GameModeArcade);
		var ball = match.ball.transform;
		Host.Wait(5);
		Play.Run("paddle 0.5 -13.5");
		Host.Wait(1);
		Play.Run("paddle 0 -11");
		// Steps at most 300 frames, five seconds at 1/60 s each. It stops once the AI's return has
		// bounced on the human's side and the human is due to hit.
		for(int frame = 0; frame < 300 && !(match.ballHitOpponentSide && match.activePlayer == match.player1); frame++)
			Engine.Frame();
		Assert.True(match.ballHitOpponentSide, "the expert returns the serve");
		float y;
		// The paddle trails the ball by 0.15 across and 0.5 behind until the ball stops rising and
		// is no higher than 1.8.
		do {
			y = ball.position.y;
			Play.Run(Paddle(ball.position.x - 0.15f, ball.position.z - 0.5f));
		} while(ball.position.y > y || y > 1.8f);
		// The paddle then moves 0.3 across and 1.3 forward past the ball for a deep shot to the
		// far corner. The expert misses it: two shots, no third, and the point goes to the human.
		Play.Run(Paddle(ball.position.x + 0.15f, ball.position.z + 0.8f));
		Host.Wait(3);
		Assert.Contains("Num shots in point2", Debug.lines);
		Assert.DoesNotContain("Num shots in point3", Debug.lines);
		Assert.Contains("points 1-0, games 0-0", Host.Show());
	}

	[Theory]
	[InlineData(Mode.GameModeArcade)]
	[InlineData(Mode.GameModeTournament)]
	public void PauseMenuResumesAndLeavesForTheMenu(Mode mode)
	{
		Play.Fresh();
		Match(mode);
		Play.Run("tap pause-button.png");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Play.Shows("button play-button.png") && Play.Shows("button menu-button.png"));
		// Only arcade mode offers a restart from the pause menu.
		Assert.Equal(mode == Mode.GameModeArcade, Play.Shows("button restart-button.png"));
		Play.Run("tap play-button.png");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Play.Shows("button menu-button.png"));
		Play.Run("tap pause-button.png", "tap menu-button.png");
		// Other modes ask for confirmation first, and cancelling resumes the match at normal
		// speed.
		if(mode != Mode.GameModeArcade) {
			Assert.True(Play.Shows("\"If you leave now"));
			Play.Run("tap cancel-button.png");
			Assert.False(Play.Shows("If you leave now"));
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal("MatchScene", Application.loadedLevelName);
			Play.Run("tap pause-button.png", "tap menu-button.png", "tap ok-button.png");
		}
		Assert.Equal("MenuScene", Application.loadedLevelName);
	}

	[Fact]
	public void FirstArcadeGameLostGivesFiftyAndACoinThenTheMenu()
	{
		Play.Fresh();
		var match = Match(Mode.GameModeArcade);
		Host.Wait(6);
		// The AI is a game up and has 3 points, so the point given below wins its second game and
		// with it the match.
		match.score.player2GameScore = 1;
		match.score.player2Score = 3;
		Play.PointTo(match, match.player2);
		Host.Wait(3);
		Assert.True(Play.Shows("you-lose.png"));
		Host.Wait(4);
		Assert.True(Play.Shows("\"First Arcade Game Complete!\""));
		Assert.True(Play.Shows("\"Score: +50\"") && Play.Shows("\"Coins: +1\""));
		Host.Wait(8);
		Assert.Equal("MenuScene", Application.loadedLevelName);
		// Restarting reloads the saved settings, which shows that the reward was stored.
		Play.Restart();
		var model = PlayerSettings.instance.Model;
		Assert.Equal((50, 1, 1), (model.score, model.coins, model.arcadeGamesPlayed));
	}

	[Theory]
	[InlineData(Mode.GameModeLeague, PlayerInventory.Item.MediumModeItem, 200, 2, true, "MenuScene")]
	[InlineData(Mode.GameModeTournament, PlayerInventory.Item.EasyModeItem, 75, 1, false, "TournamentScene")]
	public void WinRewardsThenTheNextScene(Mode mode, PlayerInventory.Item difficulty, int score, int coins, bool newRank, string next)
	{
		Play.Fresh();
		if(mode == Mode.GameModeLeague) {
			LeagueController.instance.CreateLeagueWithFlag(0);
			LeagueController.instance.AdvanceToNextRound();
		} else {
			TournamentController.instance.CreateTournament(0, 0);
		}
		Match(mode, difficulty);
		var shown = Play.Finish(2, 0);
		Assert.Contains("\"You Won!\"", shown);
		Assert.Contains("\"Score: +" + score + "\"", shown);
		Assert.Contains("\"Coins: +" + coins + "\"", shown);
		// The Analytics line shows whether the reward lifted the player to a new rank: 200 points
		// do here, 75 do not.
		Assert.Equal(newRank, Debug.lines.Contains("Analytics: PlayerReachedNewRank"));
		Assert.Equal(score, PlayerSettings.instance.Model.score);
		Assert.Equal(next, Application.loadedLevelName);
	}
}
