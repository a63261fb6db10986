// Stand-in for UIToolkit's bitmap text: UIText (font measured from its name: size = last number, a character 0.5 x size wide, a line size high) and UITextInstance.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public enum UITextLineWrapMode { None, MinimumLength }

public enum UITextAlignMode { Left, Center, Right }

public enum UITextVerticalAlignMode { Top, Bottom }

public class UIText
{
	UIToolkit manager;
	float size;

	public float lineWrapWidth;
	public UITextLineWrapMode wrapMode;
	public UITextAlignMode alignMode;
	public UITextVerticalAlignMode verticalAlignMode;

	public UIText(UIToolkit manager, string fontFilename, string textureFilename)
	{
		this.manager = manager;
		size = float.Parse(Regex.Match(fontFilename, @"\d+", RegexOptions.RightToLeft).Value);
	}

	public UIText(string fontFilename, string textureFilename) : this(UIToolkit.defaultToolkit, fontFilename, textureFilename) {}

	public UITextInstance addTextInstance(string text, float xPos = 0, float yPos = 0)
	{
		return addTextInstance(text, xPos, yPos, 1, 1, Color.white, alignMode, verticalAlignMode);
	}

	public UITextInstance addTextInstance(string text, float xPos, float yPos, float scale, int depth, Color color, UITextAlignMode alignMode, UITextVerticalAlignMode verticalAlignMode)
	{
		var instance = new UITextInstance(this, text, xPos, yPos, scale, depth, color, alignMode, verticalAlignMode);
		manager.texts.Add(instance);
		return instance;
	}

	// Width and height of the text with the current wrap settings: in MinimumLength mode words
	// move to a new line when the line would pass lineWrapWidth.
	internal Vector2 measure(string text, float scale)
	{
		if (string.IsNullOrEmpty(text))
			return Vector2.zero;
		float charWidth = size * 0.5f * scale;
		var lines = new List<int>();
		foreach (var paragraph in text.Split('\n')) {
			int line = -1;
			foreach (var word in paragraph.Split(' ')) {
				if (line < 0)
					line = word.Length;
				else if (wrapMode == UITextLineWrapMode.None || (line + 1 + word.Length) * charWidth <= lineWrapWidth)
					line += 1 + word.Length;
				else {
					lines.Add(line);
					line = word.Length;
				}
			}
			lines.Add(line);
		}
		int longest = 0;
		foreach (var line in lines)
			longest = Math.Max(longest, line);
		return new Vector2(longest * charWidth, lines.Count * size * scale);
	}
}

public class UITextInstance : UIObject
{
	UIText font;
	string _text;
	float scale;
	Vector2 size;

	public UITextAlignMode alignMode;
	public UITextVerticalAlignMode verticalAlignMode;

	internal UITextInstance(UIText font, string text, float xPos, float yPos, float scale, int depth, Color color, UITextAlignMode alignMode, UITextVerticalAlignMode verticalAlignMode)
	{
		this.font = font;
		this.scale = scale;
		this.color = color;
		this.alignMode = alignMode;
		this.verticalAlignMode = verticalAlignMode;
		localPosition = new Vector3(xPos, -yPos, depth);
		this.text = text;
	}

	// Setting the text measures it with the font's current settings and repeats the last placement.
	public string text {
		get { return _text; }
		set {
			_text = value;
			size = font.measure(value, scale);
			refreshPosition();
		}
	}

	public override float width { get { return size.x; } }
	public override float height { get { return size.y; } }
}
