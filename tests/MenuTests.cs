/*
 * Tests the main menu scene through the Play helpers. Each test starts from Play.Fresh, which
 * gives an empty save folder and a fixed random seed, then usually loads MenuScene and drives it
 * with Host commands such as taps, keys and background/foreground. It then checks what Host shows,
 * which buttons exist, or global state such as PlayerSettings, MatchController.InitParameters and
 * Engine.quit. Play.Restart resets the engine but keeps the save folder, so tests use it to check
 * what survives a relaunch.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void FirstMenuShowsTheTutorialHandAndThePromotionTipOnce()
	{
		Play.Fresh();
		Play.Load("MenuScene");
		Assert.True(Play.Shows("sprite hand.png"));
		Assert.False(Play.Shows("dialog.png"));
		// A second Fresh wipes the save again, so the promotion check also starts from a new
		// profile.
		Play.Fresh();
		// The variable is set only around Load and cleared in finally, so later tests never see
		// it, even if Load throws.
		System.Environment.SetEnvironmentVariable("PROMOTION_MESSAGE", "Two cups free this week");
		try {
			Play.Load("MenuScene");
		} finally {
			System.Environment.SetEnvironmentVariable("PROMOTION_MESSAGE", null);
		}
		Assert.True(Play.Shows("\"Two cups free this week\""));
		// After a relaunch the saved profile must already record the tutorial, and the next menu
		// load must leave the hand out.
		Play.Restart();
		Assert.True(PlayerSettings.instance.Model.shownMainMenuTutorial);
		Play.Load("MenuScene");
		Assert.False(Play.Shows("hand.png"));
	}

	[Fact]
	public void ArcadeSetupStartsTheMatchWithTheChoices()
	{
		Play.Fresh();
		Play.Load("MenuScene");
		var flags = GameConstants.Instance.FlagsFilenames;
		// The test expects the first flag tap to become player1Flag and the second player2Flag, by
		// index into FlagsFilenames: here 3 and 14.
		Play.Run("tap arcade-button.png", "tap novice-difficulty.png", "tap " + flags[3], "tap " + flags[14]);
		Assert.Equal("MatchScene", Application.loadedLevelName);
		var p = MatchController.InitParameters;
		Assert.Equal(MatchController.GameMode.GameModeArcade, p.gameMode);
		Assert.Equal(PlayerInventory.Item.EasyModeItem, p.difficulty);
		Assert.Equal((3, 14), (p.player1Flag, p.player2Flag));
	}

	[Theory]
	[InlineData("rate-button.png", "rate app on google")]
	[InlineData("later-button.png", null)]
	public void RatePromptOpensTheStoreOnlyOnRateThenGoesBack(string choice, string opened)
	{
		Play.Fresh();
		Play.Load("MenuScene");
		Play.Run("tap rate-button.png");
		// While the rate prompt is up, the arcade button is gone, so its absence and return show
		// when the prompt opens and closes.
		Assert.Null(Host.FindButton("arcade-button.png"));
		Play.Run("tap " + choice);
		// Only the rate choice records an opened store page; later leaves lastOpened null.
		Assert.Equal(opened, GGSupportMenu.instance.lastOpened);
		Assert.NotNull(Host.FindButton("arcade-button.png"));
		Assert.Null(Host.FindButton("later-button.png"));
	}

	[Theory]
	[InlineData(5, true)]
	[InlineData(4, false)]
	public void ResumeAsksForARatingEveryFifthGame(int games, bool asks)
	{
		Play.Fresh();
		Play.Load("MenuScene");
		PlayerSettings.instance.Model.arcadeGamesPlayed = games;
		// Suspending and resuming triggers the check: 5 arcade games brings up the prompt,
		// detected through its later button, and 4 does not.
		Play.Run("background", "foreground");
		Assert.Equal(asks, Host.FindButton("later-button.png") != null);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void LikingOnlineHidesTheFreeCoinsLabelForGood(bool online)
	{
		Play.Fresh(online);
		Play.Load("MenuScene");
		Play.Run("tap like-button.png");
		Assert.True(Play.Shows("text \"Like Our Facebook page"));
		Play.Run("tap ok-button.png");
		Assert.Contains("GGSupportMenu: open facebook like page", Debug.lines);
		Play.Restart();
		Play.Load("MenuScene");
		// The free-coins label disappears after the relaunch only when the like happened online.
		Assert.Equal(!online, Play.Shows("free-coins.png"));
	}

	[Fact]
	public void EscapeWalksBackThenAsksToExit()
	{
		Play.Fresh();
		Play.Load("MenuScene");
		// Each escape steps back one level: flag choice to difficulty, then to the menu, then to
		// an exit dialog.
		Play.Run("tap arcade-button.png", "tap novice-difficulty.png", "key escape");
		Assert.NotNull(Host.FindButton("novice-difficulty.png"));
		Play.Run("key escape");
		Assert.NotNull(Host.FindButton("arcade-button.png"));
		Play.Run("key escape");
		Assert.True(Play.Shows("text \"Exit App?\""));
		Play.Run("tap cancel-button.png");
		// Cancel must not quit and must return to the menu; only ok sets Engine.quit.
		Assert.False(Engine.quit);
		Assert.NotNull(Host.FindButton("arcade-button.png"));
		Play.Run("key escape", "tap ok-button.png");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void MenuCameraCirclesTheCentreFacingIt()
	{
		Play.Fresh();
		Play.Load("MenuScene");
		var orbit = GameObject.Find("Main Camera").GetComponent<OrbitCamera>();
		var before = orbit.transform.position;
		// After one second the camera must have moved more than 0.1 units.
		Host.Wait(1);
		var t = orbit.transform;
		var offset = t.position - orbit.OrbitCenter;
		Assert.True(Vector3.Distance(before, t.position) > 0.1f);
		Assert.Equal(5, t.position.y, 3);
		// The horizontal distance from OrbitCenter stays at OrbitRadius, and the height stays at
		// 5.
		Assert.Equal(orbit.OrbitRadius, new Vector2(offset.x, offset.z).magnitude, 3);
		// A dot product of -1 means the camera's forward points exactly along the full offset
		// reversed, that is, straight at the centre.
		Assert.Equal(-1, Vector3.Dot(t.forward, offset.normalized), 3);
	}

	[Fact]
	public void ProfileIsSavedAndReadBack()
	{
		Play.Fresh();
		PlayerSettings.instance.Model.score = 350;
		PlayerSettings.instance.Model.coins = 7;
		// Save is needed before Restart, which drops in-memory objects and keeps only the folder.
		PlayerSettings.instance.Save();
		Play.Restart();
		Assert.Equal((350, 7), (PlayerSettings.instance.Model.score, PlayerSettings.instance.Model.coins));
		Play.Load("MenuScene");
		Assert.True(Play.Shows("text \"Score: 350\""));
	}
}
