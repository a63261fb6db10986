// Host stand-in for the game's Unity scenes: builds each scene's objects with the names the game looks up.
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Builds the objects for the named scene, and an unknown name builds nothing. Objects get the
	/// names that GameObject.Find and Host look up, such as Paddle, Hand, Match and Ball.
	/// </summary>
	public static void Build(string name)
	{
		switch(name) {
			case "SplashScene":
				// The splash scene gets only the sprites toolkit, handed to SplashScreen.
				var splash = new GameObject("Splash").AddComponent<SplashScreen>();
				splash.sprites = Toolkit("UIToolkit-Sprites");
				break;
			case "MenuScene":
				// Menu, match and tournament scenes share the same three toolkits. The menu also
				// gets an ads toolkit, which is passed to Menu.
				Toolkits();
				var ads = Toolkit("UIToolkit-Ads");
				var camera = new GameObject("Main Camera");
				camera.AddComponent<Camera>();
				camera.transform.position = new Vector3(15, 5, 0);
				camera.AddComponent<OrbitCamera>();
				new GameObject("Menu").AddComponent<Menu>().adsToolkit = ads;
				break;
			case "MatchScene":
				Toolkits();
				var matchCamera = new GameObject("Main Camera");
				matchCamera.AddComponent<Camera>();
				// The camera starts behind the human's end at negative z, looking at the table
				// centre.
				matchCamera.transform.position = new Vector3(0, 6, -22);
				matchCamera.transform.LookAt(Vector3.zero);
				matchCamera.AddComponent<CameraController>();
				var hand = new GameObject("Hand");
				hand.AddComponent<Renderer>();
				hand.AddComponent<HandController>();
				// Ball and Paddle colliders are triggers, while AIPaddle's is not. The ball starts
				// at z -11.885, just in front of the paddle at -12.5.
				var ball = Box("Ball", new Vector3(0, 2, -11.885f), new Vector3(0.3f, 0.3f, 0.3f), true);
				ball.AddComponent<Renderer>();
				ball.AddComponent<Rigidbody>();
				ball.AddComponent<BallController>();
				var paddle = Box("Paddle", new Vector3(0, 1, -12.5f), new Vector3(1.5f, 2.5f, 0.6f), true);
				paddle.AddComponent<Rigidbody>().isKinematic = true;
				paddle.AddComponent<PlayerPaddleController>();
				Box("AIPaddle", new Vector3(0, 1, 12.5f), new Vector3(1.5f, 2.5f, 0.6f), false).AddComponent<AIPlayerController>();
				new GameObject("Match").AddComponent<MatchController>();
				break;
			case "TournamentScene":
				Toolkits();
				new GameObject("Tournament").AddComponent<TournamentMain>();
				break;
		}
	}

	static void Toolkits()
	{
		Toolkit("UIToolkit-Sprites");
		Toolkit("UIToolkit-Sprites2");
		Toolkit("UIToolkit-Fonts");
	}

	static UIToolkit Toolkit(string name)
	{
		return new GameObject(name).AddComponent<UIToolkit>();
	}

	/// <summary>
	/// Creates a named object at the given position with a box collider of the given size and
	/// trigger flag.
	/// </summary>
	static GameObject Box(string name, Vector3 position, Vector3 size, bool isTrigger)
	{
		var obj = new GameObject(name);
		obj.transform.position = position;
		var box = obj.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = isTrigger;
		return obj;
	}
}
