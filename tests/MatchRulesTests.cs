/*
 * Checks the match rules one at a time. It covers when a score counts as a won game or match,
 * which table positions TableHolder treats as in play or in the service box, how a table bounce
 * decides a point, and how the UI shows the score. Match resets play and sets InitParameters
 * before loading MatchScene, so the controller starts with them, then returns that controller.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MatchRulesTests
{
	static MatchController Match()
	{
		Play.Fresh();
		MatchController.InitParameters = new MatchController.MatchParameters { player2Flag = 1 };
		Play.Load("MatchScene");
		return MatchController.Find();
	}

	[Theory]
	[InlineData(4, 3, false)]
	[InlineData(5, 3, true)]
	[InlineData(4, 2, true)]
	[InlineData(2, 4, true)]
	public void GameIsWonAtFourWithATwoPointLead(int player1, int player2, bool won)
	{
		// 4-3 is only one point ahead, so the game is not won. 5-3 and 4-2 are won, and 2-4 shows
		// the second player can win too.
		Assert.Equal(won, new MatchController.Score { player1Score = player1, player2Score = player2 }.isGameWon);
	}

	[Theory]
	[InlineData(2, 0, true)]
	[InlineData(1, 1, false)]
	[InlineData(1, 2, true)]
	public void MatchIsWonAtTwoGames(int player1, int player2, bool won)
	{
		Assert.Equal(won, new MatchController.Score { player1GameScore = player1, player2GameScore = player2 }.isMatchWon);
	}

	[Theory]
	[InlineData(-4.115f, 11.885f, true)]
	[InlineData(4.12f, 0f, false)]
	[InlineData(-4.12f, -3f, false)]
	[InlineData(0f, 11.89f, false)]
	public void CourtLinesAreIn(float x, float z, bool inGame)
	{
		// The edges lie between 4.115 and 4.12 across and between 11.885 and 11.89 along, so a
		// point just inside both limits is in.
		Assert.Equal(inGame, MatchController.TableHolder.Create().isPositionInGame(new Vector3(x, 0, z)));
	}

	[Theory]
	[InlineData(-1f, 6.4f, 1, true)]
	[InlineData(-1f, 6.5f, 1, false)]
	[InlineData(1f, 3f, 1, false)]
	[InlineData(0f, 3f, -1, true)]
	[InlineData(0f, 3f, 0, false)]
	[InlineData(-4.2f, 3f, 1, false)]
	public void ServiceBoxIsOppositeTheServeSide(float x, float z, int side, bool inBox)
	{
		// With side 1 the box takes x -1 but not 1, and it ends between z 6.4 and 6.5. With side
		// -1 it takes x 0, and side 0 takes none of these points.
		Assert.Equal(inBox, MatchController.TableHolder.Create().isPositionInServeRegion(new Vector3(x, 0, z), side));
	}

	/// <summary>
	/// The human served (ServeSide 1); the AI is due to return. Each time the ball is put on the
	/// table as the fields say, then the message and the outcome are read.
	/// </summary>
	[Theory]
	[InlineData(1, false, 1f, -5f, 1, null, "0-1", 0)]
	[InlineData(2, false, 5f, 5f, 1, "Out", "0-1", 0)]
	[InlineData(2, true, 1f, 5f, 1, null, "1-0", 0)]
	[InlineData(1, true, -1f, 5f, 1, "nets", "0-0", 0)]
	[InlineData(1, false, -1f, 8f, 1, "Fault", "0-0", 1)]
	[InlineData(1, false, -1f, 8f, 2, "Fault", "0-1", 0)]
	public void BounceDecidesThePoint(int shots, bool bounced, float x, float z, int times, string message, string points, int faults)
	{
		var match = Match();
		for(int i = 0; i < times; i++) {
			Host.Wait(i == 0 ? 6 : 4);
			Assert.True(match.isBallInGame);
			// These fields make the bounce count as the AI's return after the given number of
			// shots, not as a serve.
			match.activePlayer = match.player2;
			match.numShotsInPoint = shots;
			match.ballHitOpponentSide = bounced;
			match.isServe = false;
			if(message == "nets")
				match.OnBallHitNet();
			match.ball.transform.position = new Vector3(x, 0, z);
			match.OnBallHitTable();
		}
		Host.Wait(1);
		if(message != null)
			Assert.True(Play.Shows("text \"" + message + "\""));
		Host.Wait(4);
		Assert.Contains("points " + points + ",", Host.Show());
		Assert.Equal(faults, match.ServeFaults);
		// A single fault stays at 0-0 and the human keeps serving. A second fault gives the AI the
		// point and clears the fault count, and after any point here the serve moves to -1.
		Assert.Equal(points == "0-0" ? 1 : -1, match.ServeSide);
	}

	[Theory]
	[InlineData(1, 2, 1, 0, "15 30", 1)]
	[InlineData(3, 2, 0, 1, "40 30", 1)]
	[InlineData(4, 4, 2, 1, "40 40", 3)]
	[InlineData(5, 6, 0, 2, "40 Adv.", 2)]
	public void ScoreShowsAsTennisCallsItWithAGameLightAGame(int player1, int player2, int games1, int games2, string labels, int lights)
	{
		Match().ui.SetScore(player1, player2, games1, games2);
		var shown = Host.Show();
		// The label is the first quoted part of each text line. For example, 5-6 shows 40 Adv.,
		// and games of 2 and 1 light three lamps.
		Assert.Equal(labels, string.Join(" ", shown.Split('\n').Where(l => l.StartsWith("text ")).Select(l => l.Split('"')[1])));
		Assert.Equal(lights, Regex.Matches(shown, "sprite game-light-on.png").Count);
	}
}
