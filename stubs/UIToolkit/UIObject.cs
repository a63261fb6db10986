// Stand-in for UIToolkit's UIObject: position (top-left corner, y negative downward), parent, anchored placement and animations.
using System;
using UnityEngine;

public enum UIxAnchor { Left, Center, Right }

public enum UIyAnchor { Top, Center, Bottom }

/// <summary>
/// Unlike UIToolkit's UIObject, which wraps a GameObject and its transform, this is a plain object,
/// and position is just the sum of the parents' localPositions.
/// </summary>
public abstract class UIObject
{
	Action placement;

	public UIObject parentUIObject { get; set; }
	public Vector3 localPosition { get; set; }
	public Vector3 position { get { return parentUIObject == null ? localPosition : parentUIObject.position + localPosition; } }
	public abstract float width { get; }
	public abstract float height { get; }
	/// <summary>
	/// Here hidden is only a flag, and nothing is drawn either way.
	/// </summary>
	public virtual bool hidden { get; set; }
	public Color color { get; set; } = Color.white;

	// Puts the anchor point (x right, y down from the parent's top-left) on the given point and
	// remembers the call so refreshPosition can repeat it.
	void place(Func<Vector2> point, UIyAnchor yAnchor, UIxAnchor xAnchor)
	{
		placement = () => {
			Vector2 p = point();
			float x = p.x - (xAnchor == UIxAnchor.Left ? 0 : xAnchor == UIxAnchor.Center ? width / 2 : width);
			float y = p.y - (yAnchor == UIyAnchor.Top ? 0 : yAnchor == UIyAnchor.Center ? height / 2 : height);
			localPosition = new Vector3(x, -y, localPosition.z);
		};
		placement();
	}

	public void refreshPosition()
	{
		if (placement != null)
			placement();
	}

	public void pixelsFromTopLeft(float top, float left, UIyAnchor yAnchor = UIyAnchor.Top, UIxAnchor xAnchor = UIxAnchor.Left)
	{
		place(() => new Vector2(left * UI.scaleFactor, top * UI.scaleFactor), yAnchor, xAnchor);
	}

	public void pixelsFromCenter(float top, float left, UIyAnchor yAnchor = UIyAnchor.Center, UIxAnchor xAnchor = UIxAnchor.Center)
	{
		place(() => new Vector2(Screen.width / 2f + left * UI.scaleFactor, Screen.height / 2f + top * UI.scaleFactor), yAnchor, xAnchor);
	}

	public void pixelsFromBottomRight(float bottom, float right, UIyAnchor yAnchor, UIxAnchor xAnchor)
	{
		place(() => new Vector2(Screen.width - right * UI.scaleFactor, Screen.height - bottom * UI.scaleFactor), yAnchor, xAnchor);
	}

	public void positionFromTopLeft(float percentFromTop, float percentFromLeft, UIyAnchor yAnchor, UIxAnchor xAnchor)
	{
		place(() => new Vector2(Screen.width * percentFromLeft, Screen.height * percentFromTop), yAnchor, xAnchor);
	}

	public void positionFromBottomLeft(float percentFromBottom, float percentFromLeft, UIyAnchor yAnchor, UIxAnchor xAnchor)
	{
		place(() => new Vector2(Screen.width * percentFromLeft, Screen.height * (1 - percentFromBottom)), yAnchor, xAnchor);
	}

	public void positionFromCenter(float percentFromTop, float percentFromLeft = 0)
	{
		place(() => new Vector2(Screen.width * (0.5f + percentFromLeft), Screen.height * (0.5f + percentFromTop)), UIyAnchor.Center, UIxAnchor.Center);
	}

	public void positionCenter()
	{
		positionFromCenter(0);
	}

	public void to(float duration, UIAnimationProperty property, Vector3 target, Func<float, float> ease)
	{
		fromTo(duration, property, property == UIAnimationProperty.Position ? localPosition : new Vector3(color.a, 0, 0), target, ease);
	}

	public void fromTo(float duration, UIAnimationProperty property, float from, float to, Func<float, float> ease)
	{
		fromTo(duration, property, new Vector3(from, 0, 0), new Vector3(to, 0, 0), ease);
	}

	public void fromTo(float duration, UIAnimationProperty property, Vector3 from, Vector3 to, Func<float, float> ease)
	{
		if (property == UIAnimationProperty.Position)
			UIAnimation.start(this, "position", duration, from, to, ease, v => localPosition = v);
		else
			UIAnimation.start(this, "alpha", duration, from, to, ease, v => { Color c = color; c.a = v.x; color = c; });
	}
}
