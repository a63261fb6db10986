// Stand-in for UIToolkit's containers: UIAbstractContainer (absolute layout, children follow its position and hidden state), UILayoutType, UIAnchorInfo.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only AbsoluteLayout is defined here, while UIToolkit also has horizontal and vertical layouts.
/// </summary>
public enum UILayoutType { AbsoluteLayout }

public struct UIAnchorInfo
{
	public UIxAnchor OriginUIxAnchor;
	public UIyAnchor OriginUIyAnchor;
	public UIxAnchor UIxAnchor;
	public UIyAnchor UIyAnchor;
}

public class UIAbstractContainer : UIObject
{
	List<UISprite> _children = new List<UISprite>();
	bool _hidden;
	bool _suspendUpdates;

	protected float _width;
	protected float _height;

	public UIAnchorInfo anchorInfo;

	public UIAbstractContainer(UILayoutType layoutType) {}

	public override float width { get { return _width; } }
	public override float height { get { return _height; } }

	public override bool hidden {
		get { return _hidden; }
		set {
			_hidden = value;
			foreach (var child in _children)
				child.hidden = value;
		}
	}

	public void beginUpdates()
	{
		_suspendUpdates = true;
	}

	public void endUpdates()
	{
		_suspendUpdates = false;
		layoutChildren();
	}

	public void addChild(params UISprite[] children)
	{
		foreach (var child in children) {
			child.parentUIObject = this;
			_children.Add(child);
		}
		if (!_suspendUpdates)
			layoutChildren();
	}

	protected virtual void layoutChildren() {}
}
