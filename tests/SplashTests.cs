/*
 * Starts the game through Host.Start, not a scene load, and checks the splash path: online it
 * shows loading until the ad bundle loads, offline it skips it.
 */
using UnityEngine;
using Xunit;

public class SplashTests
{
	[Fact]
	public void OnlineShowsLoadingUntilTheBundleLoadsThenTheMenu()
	{
		Play.Fresh();
		Host.Start();
		Engine.Frame();
		Assert.True(Play.Shows("text \"Loading...\""));
		Assert.True(Play.Shows("oblador.png"));
		// Half a second after the first frame, the bundle has logged completion and the menu has
		// loaded.
		Host.Wait(0.5f);
		Assert.Equal("MenuScene", Application.loadedLevelName);
		Assert.Contains("AdBundle: loading complete", Debug.lines);
	}

	[Fact]
	public void OfflineGoesStraightToTheMenu()
	{
		Play.Fresh(false);
		Host.Start();
		// Offline, a single frame is enough to reach MenuScene.
		Engine.Frame();
		Assert.Equal("MenuScene", Application.loadedLevelName);
		Assert.DoesNotContain("AdBundle: loading complete", Debug.lines);
	}
}
