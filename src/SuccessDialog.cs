/*
 * Builds a result dialog with a background, a stars banner, wrapped main text, a half-transparent
 * progress track with a bar, and score and coins lines. Each element is stacked below the previous
 * one and centered horizontally on the dialog. Init must run before the setters, which change text
 * and then re-center it. The shared futura19 font's wrap mode is switched between MinimumLength
 * for the main text and None for the single-line texts.
 */
using UnityEngine;

public class SuccessDialog : LayerBase
{
	public void Init(UIToolkit sprites, UIToolkit sprites2, UIToolkit fonts)
	{
		float padding = 10f;
		this.beginUpdates();
		this.dialog = sprites.addSprite("dialog.png", 0, 0, this.z + 4);
		this.dialog.positionCenter();
		base.addChild(this.dialog);
		this.stars = sprites.addSprite("dialog-stars.png", 0, 0, this.z);
		// The left edge is dialog.x + (dialog.width - stars.width) / 2, divided by UI.scaleFactor
		// before being passed to pixelsFromTopLeft. For example, x 100, widths 400 and 200, at
		// scale 2 this gives (100 + 100) / 2 = 100. The top is -dialog.y because localPosition.y
		// decreases downward.
		this.stars.pixelsFromTopLeft((int)(-this.dialog.localPosition.y / UI.scaleFactor), (int)((this.dialog.localPosition.x + (this.dialog.width - this.stars.width) * 0.5f) / UI.scaleFactor));
		base.addChild(this.stars);
		this.futura19 = new UIText(fonts, "futura-19", "futura-19.png");
		// Main text wraps at 90% of the dialog width, in the same unscaled units.
		this.futura19.lineWrapWidth = this.dialog.width * 0.9f / UI.scaleFactor;
		this.futura19.wrapMode = UITextLineWrapMode.MinimumLength;
		Color textColor = new Color(0.2627451f, 0.27450982f, 0.21176471f);
		this.mainText = this.futura19.addTextInstance("League Completed! Ranking: 10 Place", 0f, 0f, 1f, this.z, textColor, UITextAlignMode.Center, UITextVerticalAlignMode.Top);
		// Main text starts right under the stars: the stars' top plus their height.
		this.mainText.pixelsFromTopLeft((int)((-this.stars.localPosition.y + this.stars.height) / UI.scaleFactor), (int)((this.dialog.localPosition.x + (this.dialog.width - this.mainText.width) * 0.5f) / UI.scaleFactor));
		this.addChild(this.mainText);
		// The track sits 115 plus padding scaled pixels below the dialog top. At scale 2 that is
		// 230 + 20 = 250.
		float progressY = -this.dialog.localPosition.y + 115 * UI.scaleFactor + padding * UI.scaleFactor;
		this.progressBck = sprites2.addSprite("progress-back.png", 0, 0, this.z);
		this.progressBck.pixelsFromTopLeft((int)(progressY / UI.scaleFactor), (int)((this.dialog.localPosition.x + (this.dialog.width - this.progressBck.width) * 0.5f) / UI.scaleFactor));
		Color progressBackColor = Color.white;
		progressBackColor.a = 0.5f;
		this.progressBck.color = progressBackColor;
		base.addChild(this.progressBck);
		// The fill is inset 1 pixel from the track's corner, with y negated into a downward
		// distance.
		this.progress = UIProgressBar.create(sprites2, "progress-fill.png", (int)this.progressBck.localPosition.x + 1, -(int)this.progressBck.localPosition.y + 1, false, this.z);
		this.progress.resizeTextureOnChange = true;
		this.progress.value = 0.5f;
		base.addChild(this.progress);
		// Score and coins are single lines, so wrapping is turned off before they are created.
		this.futura19.wrapMode = UITextLineWrapMode.None;
		this.score = this.futura19.addTextInstance("Score: +400", 0f, 0f, 1f, this.z, textColor, UITextAlignMode.Center, UITextVerticalAlignMode.Top);
		// Padding is added after the division, so the gap is 10 unscaled pixels below the track.
		this.score.pixelsFromTopLeft((int)((-this.progressBck.localPosition.y + this.progressBck.height) / UI.scaleFactor + padding), (int)((this.dialog.localPosition.x + (this.dialog.width - this.score.width) * 0.5f) / UI.scaleFactor));
		this.addChild(this.score);
		this.coins = this.futura19.addTextInstance("Coins: +0", 0f, 0f, 1f, this.z, textColor, UITextAlignMode.Center, UITextVerticalAlignMode.Top);
		this.coins.pixelsFromTopLeft((int)((-this.score.localPosition.y + this.score.height) / UI.scaleFactor + padding), (int)((this.dialog.localPosition.x + (this.dialog.width - this.coins.width) * 0.5f) / UI.scaleFactor));
		this.addChild(this.coins);
		this.endUpdates();
	}

	public void SetCoins(int coinCount)
	{
		float padding = 10f;
		this.coins.text = "Coins: +" + coinCount;
		// The line is re-centered because its width changes with the digit count, as in "+5"
		// versus "+500".
		this.coins.pixelsFromTopLeft((int)((-this.score.localPosition.y + this.score.height) / UI.scaleFactor + padding), (int)((this.dialog.localPosition.x + (this.dialog.width - this.coins.width) * 0.5f) / UI.scaleFactor));
	}

	public void SetMainText(string text)
	{
		// The wrap settings are restored because Init and SetScore leave futura19 at None.
		this.futura19.lineWrapWidth = this.dialog.width * 0.9f / UI.scaleFactor;
		this.futura19.wrapMode = UITextLineWrapMode.MinimumLength;
		this.mainText.text = text;
		this.mainText.pixelsFromTopLeft((int)((-this.stars.localPosition.y + this.stars.height) / UI.scaleFactor), (int)((this.dialog.localPosition.x + (this.dialog.width - this.mainText.width) * 0.5f) / UI.scaleFactor));
	}

	public void SetScore(int scoreNum)
	{
		float padding = 10f;
		this.futura19.wrapMode = UITextLineWrapMode.None;
		this.score.text = "Score: +" + scoreNum;
		this.score.pixelsFromTopLeft((int)((-this.progressBck.localPosition.y + this.progressBck.height) / UI.scaleFactor + padding), (int)((this.dialog.localPosition.x + (this.dialog.width - this.score.width) * 0.5f) / UI.scaleFactor));
	}

	public UIProgressBar progress;

	public UITextInstance mainText;

	public UITextInstance score;

	private UISprite progressBck;

	private UISprite dialog;

	private UISprite stars;

	private UIText futura19;

	private int z;

	private UITextInstance coins;
}
