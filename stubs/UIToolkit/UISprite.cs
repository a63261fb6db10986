// Stand-in for UIToolkit's sprites: UISprite, UIButton, UIZoomButton and UIProgressBar (blank placeholder frames, no drawing).
using System;
using UnityEngine;

public class UISprite : UIObject
{
	static int made;
	internal int order;
	Vector3 _scale = Vector3.one;
	Rect frame;

	public string textureFile;

	internal UISprite(UIToolkit manager, string filename, int xPos, int yPos, int depth)
	{
		textureFile = filename;
		// Every frame is the toolkit stub's blank 100x50 rectangle, whatever the filename.
		frame = manager.textureInfoForFilename(filename).frame;
		localPosition = new Vector3(xPos, -yPos, depth);
		order = ++made;
		manager.sprites.Add(this);
	}

	public override float width { get { return frame.width * _scale.x; } }
	public override float height { get { return frame.height * _scale.y; } }

	// A new scale keeps the sprite's anchor point where the last placement put it.
	public Vector3 localScale {
		get { return _scale; }
		set { _scale = value; refreshPosition(); }
	}

	public Vector3 scale {
		get { return localScale; }
		set { localScale = value; }
	}

	public void setSize(float width, float height)
	{
		localScale = new Vector3(width / frame.width, height / frame.height, _scale.z);
	}

	public void centerize()
	{
		positionCenter();
	}

	public void scaleTo(float duration, Vector3 target, Func<float, float> ease)
	{
		scaleFromTo(duration, localScale, target, ease);
	}

	public void scaleFromTo(float duration, Vector3 from, Vector3 to, Func<float, float> ease)
	{
		UIAnimation.start(this, "scale", duration, from, to, ease, v => localScale = v);
	}

	internal bool contains(Vector2 point)
	{
		Vector3 p = position;
		return point.x >= Mathf.Min(p.x, p.x + width) && point.x <= Mathf.Max(p.x, p.x + width)
			&& point.y >= Mathf.Min(p.y, p.y - height) && point.y <= Mathf.Max(p.y, p.y - height);
	}
}

public class UIButton : UISprite
{
	public event Action<UIButton> onTouchUpInside;

	internal UIButton(UIToolkit manager, string filename, int xPos, int yPos, int depth) : base(manager, filename, xPos, yPos, depth) {}

	/// <summary>
	/// This stub ignores highlightedFilename, while UIToolkit uses it for the button's highlighted
	/// frame.
	/// </summary>
	public static UIButton create(UIToolkit manager, string filename, string highlightedFilename, int xPos = 0, int yPos = 0, int depth = 1)
	{
		return new UIButton(manager, filename, xPos, yPos, depth);
	}

	internal void touchUpInside()
	{
		if (onTouchUpInside != null)
			onTouchUpInside(this);
	}
}

public class UIZoomButton : UIButton
{
	internal UIZoomButton(UIToolkit manager, string filename, int xPos, int yPos, int depth) : base(manager, filename, xPos, yPos, depth) {}

	public static new UIZoomButton create(UIToolkit manager, string filename, string highlightedFilename, int xPos = 0, int yPos = 0, int depth = 1)
	{
		return new UIZoomButton(manager, filename, xPos, yPos, depth);
	}
}

public class UIProgressBar : UISprite
{
	float _value;
	float fullWidth;

	public bool resizeTextureOnChange;

	UIProgressBar(UIToolkit manager, string filename, int xPos, int yPos, int depth) : base(manager, filename, xPos, yPos, depth)
	{
		fullWidth = width;
	}

	/// <summary>
	/// This stub ignores rightToLeft, while UIToolkit uses it to set the fill direction of the bar.
	/// </summary>
	public static UIProgressBar create(UIToolkit manager, string filename, int xPos, int yPos, bool rightToLeft, int depth)
	{
		return new UIProgressBar(manager, filename, xPos, yPos, depth);
	}

	public float value {
		get { return _value; }
		set {
			_value = Mathf.Clamp01(value);
			if (resizeTextureOnChange)
				setSize(_value * fullWidth, height);
		}
	}
}
