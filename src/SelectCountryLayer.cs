/*
 * Builds a grid of flag buttons, five per row, scaled to fit the screen, plus a title image and a
 * back button. Tapping a flag raises onCountrySelected with that flag's index in
 * GameConstants.Instance.FlagsFilenames.
 */
using UnityEngine;

public class SelectCountryLayer : LayerBase {
    
	protected string[] flagSpriteFilenames;

	public SelectCountryLayer() {}

	public event OnClickAction onBack;
	public event OnClickActionWithTag onCountrySelected;

    public void Init(UIToolkit toolkit, UIToolkit sprites2, UIToolkit messageToolkit,
                     string messageFilename) {

		flagSpriteFilenames = GameConstants.Instance.FlagsFilenames;

		beginUpdates ();

        // Screen height fraction that bounds the row height calculation; the title image is also
        // placed at this height.
        float offset = Screen.height * 0.3390625f;
		UITextureInfo backArrowInfo = sprites2.textureInfoForFilename ("back-arrow.png");

		UITextureInfo info = toolkit.textureInfoForFilename (flagSpriteFilenames [0]);

		float flagScale = 1 / UI.scaleFactor;
		float width = info.frame.width;
		float height = info.frame.height;

        Debug.Log(width);

		int maxButtonsInRow = 5;
		int nRows = flagSpriteFilenames.Length / maxButtonsInRow;
		int row = 0;
		int column = 0;
		int curFlagSpriteNum = 0;
        Debug.Log(Screen.width);
		// Sizes come from the first flag's frame, with padding set to 10% of its width. For
		// example, width 100 on an 800-wide screen gives columnWidth (800 - 60) / 5 = 148, so
		// width allows scale 1 and rowHeight decides; scale never exceeds 1.
		float paddingX = width * 0.1f;
		float columnWidth = (Screen.width - (maxButtonsInRow + 1) * paddingX) / maxButtonsInRow;
		float rowHeight = (offset - backArrowInfo.sourceSize.y * 0.25f - (nRows + 1) * paddingX) / nRows;
        

        float scale = Mathf.Min(1, columnWidth / width);
		scale = Mathf.Min(scale, rowHeight / height);

		paddingX *= scale;
		width *= scale;
		height *= scale;

		// centering x in screen
		float totalWidthWithPadding = width * maxButtonsInRow + paddingX * (maxButtonsInRow + 1);
		float initx = (this.width - totalWidthWithPadding) / 2 + paddingX;
		// The grid is centered horizontally, and vertically within the space below offset.
		float inity =  offset + (Screen.height - offset - nRows * (height + paddingX)) * 0.5f;
		float x = initx;
		float y = inity;
        
		foreach (string filename in flagSpriteFilenames) {
			UIButton button = UIButton.create (toolkit, filename, filename, 0, 0);
			// Copied on each iteration so that each delegate raises its own index.
			int buttonTag = curFlagSpriteNum;
			button.onTouchUpInside += delegate(UIButton obj) {
				onCountrySelected(buttonTag);
			};
			button.localScale = new Vector3(scale, scale, button.localScale.z);

			// Positions are in screen pixels; dividing by UI.scaleFactor converts them to the
			// units pixelsFromTopLeft takes.
			button.pixelsFromTopLeft ((int)(y * flagScale), (int)(x * flagScale), UIyAnchor.Top, UIxAnchor.Left);

            curFlagSpriteNum++;

            // Computes the position of the next flag after the increment; for example, index 5
            // starts row 1, column 0.
            row = curFlagSpriteNum / maxButtonsInRow; 
			column = curFlagSpriteNum % maxButtonsInRow;
			x = initx + column * (width + paddingX);
			y = inity + row * (height + paddingX);
			addChild(button);
		}

        UISprite title = messageToolkit.addSprite(messageFilename, 0, 0);
		title.pixelsFromTopLeft ((int)(offset / UI.scaleFactor), (int)paddingX, UIyAnchor.Top, UIxAnchor.Left);
		addChild (title);

		// The back arrow is anchored at the bottom-left, one padding from each edge.
		UIButton back = UIZoomButton.create (sprites2, "back-arrow.png", "back-arrow.png", (int)(paddingX), (int)(Screen.height - paddingX - backArrowInfo.sourceSize.y));
		back.onTouchUpInside += delegate(UIButton a) {
            Debug.Log("On back");
			onBack();
		};
		addChild (back);

		endUpdates ();
	}
}
