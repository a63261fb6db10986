/*
 * A full-screen container that lays its children out by absolute position, anchored at the top
 * left. It also keeps plain text instances in textChildren beside its ordinary children, so hiding
 * the layer or laying it out reaches the text too. Subclasses override the empty onEnter and
 * onExit hooks.
 */
using UnityEngine;
using System.Collections.Generic;

public class LayerBase : UIAbstractContainer {
	public delegate void OnClickAction();
	public delegate void OnClickActionWithTag(int tag);
	public int tag { get; set; }

	public List<UITextInstance> textChildren = new List<UITextInstance>();

	public override bool hidden { 
		get {
			return base.hidden;
		}
		set {
			// Text instances sit outside the base child handling, so each one is hidden or shown
			// here before the base container applies the same value.
			foreach( var textInstance in textChildren )
				textInstance.hidden = value;
			base.hidden = value;
		}
	}

	public LayerBase() : base( UILayoutType.AbsoluteLayout )
	{
		_width = Screen.width;
		_height = Screen.height;

		var anchorInfo = this.anchorInfo;
		anchorInfo.OriginUIyAnchor = UIyAnchor.Top;
		anchorInfo.OriginUIxAnchor = UIxAnchor.Left;
		anchorInfo.UIyAnchor = UIyAnchor.Top;
		anchorInfo.UIxAnchor = UIxAnchor.Left;
	}

	public virtual void onEnter(){}
	public virtual void onExit() {}

	protected override void layoutChildren()
	{
		foreach (var textInstance in textChildren)
			textInstance.refreshPosition();
		base.layoutChildren();
	}

	//takes an array of text instances
	public void addChild( params UITextInstance[] children )
	{
		foreach( var textInstance in children )
		{
			// The parent is assigned before refreshPosition, and the instance is kept in
			// textChildren so later layoutChildren and hidden changes reach it.
			textInstance.parentUIObject = this;
			textChildren.Add( textInstance );
			textInstance.refreshPosition();
		}
	}
}
