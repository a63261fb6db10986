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
}
