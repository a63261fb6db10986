using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, on an empty save folder, and drives it with the host's commands.
/// </summary>
static class Play
{
	public static void Fresh(bool online = true)
	{
		Engine.Reset();
		var folder = Path.Combine(Path.GetTempPath(), "game-tests");
		if(Directory.Exists(folder))
			Directory.Delete(folder, true);
		Application.persistentDataPath = folder;
		GGSupportMenu.networkConnectedOverride = online;
		Random.seed = 1;
		MatchController.InitParameters = null;
		Engine.SceneBuilder = Scenes.Build;
	}

	/// <summary>
	/// Loads a scene and lets half a second pass.
	/// </summary>
	public static void Load(string scene)
	{
		Application.LoadLevel(scene);
		Engine.Frame();
		Host.Wait(0.5f);
	}

	/// <summary>
	/// Ends the process's objects as a restart would, keeping the save folder.
	/// </summary>
	public static void Restart()
	{
		Engine.Reset();
		Engine.SceneBuilder = Scenes.Build;
	}

	public static string Run(params string[] commands)
	{
		string shown = null;
		foreach(var command in commands)
			shown = Host.Run(command);
		return shown;
	}

	public static bool Shows(string part)
	{
		return Host.Show().Contains(part);
	}

	/// <summary>
	/// The ball bounces on the hitter's own half, so the point goes to the player due to return it.
	/// </summary>
	public static void PointTo(MatchController match, MatchController.Player player)
	{
		match.activePlayer = player;
		match.numShotsInPoint = 1;
		match.ball.transform.position = new Vector3(0, 0, -5 * player.sideSign);
		match.OnBallHitTable();
	}

	/// <summary>
	/// Plays the running match's last point so that it ends with that game score, and returns what
	/// shows during the result dialog; then lets the dialog finish and the next scene load.
	/// </summary>
	public static string Finish(int human, int ai)
	{
		var match = MatchController.Find();
		Host.Wait(6);
		match.score.player1GameScore = human > ai ? human - 1 : human;
		match.score.player2GameScore = human > ai ? ai : ai - 1;
		match.score.player1Score = match.score.player2Score = 0;
		(human > ai ? ref match.score.player1Score : ref match.score.player2Score) = 3;
		PointTo(match, human > ai ? match.player1 : match.player2);
		Host.Wait(7);
		var shown = Host.Show();
		Host.Wait(8);
		return shown;
	}
}
