// Stand-in for prime31's UIToolkit: the toolkit behaviour (sprites, texts, blank 100x50 textures, tweens, taps), UI.scaleFactor and UITextureInfo.
using System.Collections.Generic;
using UnityEngine;

public static class UI
{
	public static float scaleFactor { get { return 1; } }
}

public struct UITextureInfo
{
	public Rect frame;
	public Vector2 sourceSize;
}

public class UIToolkit : MonoBehaviour
{
	static List<UIToolkit> toolkits = new List<UIToolkit>();

	public List<UISprite> sprites = new List<UISprite>();
	public List<UITextInstance> texts = new List<UITextInstance>();
	internal List<UIAnimation> animations = new List<UIAnimation>();

	// The first toolkit made that is still alive.
	internal static UIToolkit defaultToolkit {
		get {
			toolkits.RemoveAll(t => t == null);
			return toolkits.Count > 0 ? toolkits[0] : null;
		}
	}

	void Awake()
	{
		toolkits.Add(this);
	}

	public UISprite addSprite(string filename, int xPos = 0, int yPos = 0, int depth = 1)
	{
		return new UISprite(this, filename, xPos, yPos, depth);
	}

	public UITextureInfo textureInfoForFilename(string filename)
	{
		return new UITextureInfo { frame = new Rect(0, 0, 100, 50), sourceSize = new Vector2(100, 50) };
	}

	void Update()
	{
		foreach (var animation in animations.ToArray())
			if (animation.step(Time.deltaTime))
				animations.Remove(animation);

		// Taps are handled once a frame, by the default toolkit, for the buttons of every toolkit.
		if (this != defaultToolkit)
			return;
		foreach (Touch touch in Input.touches) {
			if (touch.phase != TouchPhase.Ended)
				continue;
			var point = new Vector2(touch.position.x, -(Screen.height - touch.position.y));
			UIButton best = null;
			foreach (var toolkit in toolkits)
				foreach (var sprite in toolkit.sprites) {
					var button = sprite as UIButton;
					if (button == null || button.hidden || !button.contains(point))
						continue;
					if (best == null || button.position.z < best.position.z || (button.position.z == best.position.z && button.order > best.order))
						best = button;
				}
			if (best != null)
				best.touchUpInside();
		}
	}
}
