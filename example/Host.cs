// Host stand-in for Unity's player: starts the first scene, runs frames and takes typed commands.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Host
{
	const int FramesPerSecond = 60;

	/// <summary>
	/// Reads commands until the engine quits or input ends. A line reading "quit" stops early, and
	/// the reply to each other command is printed.
	/// </summary>
	public static void Main()
	{
		Start();
		string line;
		while(!Engine.quit && (line = Console.ReadLine()) != null) {
			if(line.Trim() == "quit")
				break;
			Console.WriteLine(Run(line));
		}
	}

	public static void Start()
	{
		// The scene builder is assigned before the first level is loaded. One frame is then run on
		// the splash scene.
		Engine.SceneBuilder = Scenes.Build;
		Application.LoadLevel("SplashScene");
		Engine.Frame();
	}

	/// <summary>
	/// Carries out one typed command and returns what it shows.
	/// </summary>
	public static string Run(string line)
	{
		// RemoveEmptyEntries lets several spaces separate words, and a blank line returns an empty
		// reply.
		var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if(words.Length == 0)
			return string.Empty;
		switch(words[0]) {
			case "tap":
				var button = FindButton(words[1]);
				if(button == null)
					return "no visible button " + words[1];
				var rect = RectOf(button);
				// RectOf measures y downward from the top, so the centre is flipped to measure
				// from the bottom. For example, with screen height 480, y 100 and height 40, the
				// tap lands at 480 - 100 - 20 = 360.
				Engine.Tap(new Vector2(rect.x + rect.width * 0.5f, Screen.height - rect.y - rect.height * 0.5f));
				Wait(0.5f);
				return "tapped " + words[1];
			case "key":
				// Escape is pressed whatever word follows "key".
				Engine.PressKey(KeyCode.Escape);
				Wait(0.5f);
				return "pressed escape";
			case "wait":
				Wait(Number(words[1]));
				return "waited " + words[1];
			case "paddle":
				// Paddle exists only in the match scene.
				if(GameObject.Find("Paddle") == null)
					return "no match";
				// Keeps the paddle's current height, puts X and Z from the command into a world
				// point, and sends that point's screen position as a held mouse for one frame.
				var point = new Vector3(Number(words[1]), GameObject.Find("Paddle").transform.position.y, Number(words[2]));
				Engine.Mouse(Camera.main.WorldToScreenPoint(point), true);
				Engine.Frame();
				return "paddle " + GameObject.Find("Paddle").transform.position;
			case "background":
				Engine.ApplicationPause(true);
				Engine.Frame();
				return "in background";
			case "foreground":
				Engine.ApplicationPause(false);
				Wait(0.5f);
				return "in foreground";
			case "show":
				return Show();
		}
		// Any unknown command falls through to this usage line.
		return "commands: tap TEXTURE, key escape, wait SECONDS, paddle X Z, background, foreground, show, quit";
	}

	public static void Wait(float seconds)
	{
		// Runs ceil(seconds * 60) frames: 0.5 gives 30 and 0.51 gives 31. Zero or negative seconds
		// run none, and the loop stops early if the engine quits.
		for(int i = 0; i < seconds * FramesPerSecond && !Engine.quit; i++)
			Engine.Frame();
	}

	static float Number(string text)
	{
		// Invariant culture makes "0.5" parse with a dot on any locale, and text that is not a
		// number throws FormatException.
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static bool IsVisible(UISprite sprite)
	{
		// Hidden or fully transparent sprites count as not visible.
		return !sprite.hidden && sprite.color.a > 0;
	}

	/// <summary>
	/// The visible button with that texture that a tap at its centre reaches: the topmost one.
	/// </summary>
	public static UIButton FindButton(string texture)
	{
		// OrderBy is stable, so after Reverse the button listed last wins among equal z, and the
		// lowest z wins overall. For example, buttons at z 1 and z 0 give the z 0 one.
		return Toolkits().SelectMany(t => t.sprites).OfType<UIButton>()
			.Where(b => b.textureFile == texture && IsVisible(b))
			.Reverse().OrderBy(b => b.position.z).FirstOrDefault();
	}

	static UIToolkit[] Toolkits()
	{
		return UnityEngine.Object.FindObjectsOfType<UIToolkit>();
	}

	/// <summary>
	/// Screen rectangle from the top-left corner, y downward.
	/// </summary>
	static Rect RectOf(Vector3 position, float width, float height)
	{
		// Min and Abs keep the rectangle positive for negative sizes, and y is negated to count
		// downward. For example, position (10, -20) with width -30 and height 40 gives Rect(-20,
		// 20, 30, 40).
		return new Rect(Mathf.Min(position.x, position.x + width), Mathf.Min(-position.y, -position.y + height), Mathf.Abs(width), Mathf.Abs(height));
	}

	static Rect RectOf(UISprite sprite)
	{
		return RectOf(sprite.position, sprite.width, sprite.height);
	}

	static string Format(Rect rect)
	{
		// Adding 0f turns -0 into 0, so "-0" is never printed. Values are rounded to whole pixels.
		return string.Format(CultureInfo.InvariantCulture, "{0:0},{1:0} {2:0}x{3:0}", rect.x + 0f, rect.y + 0f, rect.width, rect.height);
	}

	public static string Show()
	{
		var lines = new System.Collections.Generic.List<string> { "scene " + Application.loadedLevelName };
		foreach(var toolkit in Toolkits()) {
			foreach(var sprite in toolkit.sprites.Where(IsVisible))
				lines.Add((sprite is UIButton ? "button " : "sprite ") + sprite.textureFile + " " + Format(RectOf(sprite)));
			// Texts that are hidden, transparent or empty are left out.
			foreach(var text in toolkit.texts.Where(t => !t.hidden && t.color.a > 0 && t.text != string.Empty))
				lines.Add("text \"" + text.text + "\" " + Format(RectOf(text.position, text.width, text.height)));
		}
		if(Camera.main != null)
			lines.Add("Main Camera " + Camera.main.transform.position);
		var hand = GameObject.Find("Hand");
		// The hand is listed only while its renderer is enabled.
		if(hand != null && hand.renderer.enabled)
			lines.Add("Hand " + hand.transform.position);
		var match = GameObject.Find("Match");
		// Ball, Paddle and AIPaddle are looked up only when Match exists, since Scenes.Build
		// creates all four together in the match scene.
		if(match != null) {
			var score = match.GetComponent<MatchController>().score;
			foreach(var name in new[] { "Ball", "Paddle", "AIPaddle" })
				lines.Add(name + " " + GameObject.Find(name).transform.position);
			lines.Add("points " + score.player1Score + "-" + score.player2Score + ", games " + score.player1GameScore + "-" + score.player2GameScore);
		}
		return string.Join(Environment.NewLine, lines);
	}
}
