/*
 * Full-screen rate prompt with a wrapped message centered vertically and two buttons, later and
 * rate, placed just below the text. The choice is reported through onDialogDone and analytics.
 */
using System;
using UnityEngine;

public class RateAppLayer : LayerBase {
    
    UIButton rate;
    UIButton later;
    UISprite smiley;

    UITextureInfo rateInfo;
    UITextInstance text;

    /// <summary>
    /// textpadding is the fraction of screen width left empty, split between both sides. texty is
    /// the vertical fraction of the screen where the text is centered.
    /// </summary>
    float textpadding = 0.12f;
    float texty = 0.5f;

    public string[] rateTexts;

    public RateAppLayer() {
        rateTexts = new string[] { "If you like this game, please Rate It! More ratings means more New Features!",
                                    "By rating this game you are helping us to keep it Free!",
                                    "Like this Game? Give your support by Rating!",
                                    "We hope you enjoy this game! Please support us by Rating!"
        };
    }

    /// <summary>
    /// The text instance is not added as a child, so hiding has to be passed to it here.
    /// </summary>
    public override bool hidden {
        get {
            return base.hidden;
        }
        set {
            if (text != null) {
                text.hidden = value;
            }
            base.hidden = value;
        }
    }

    public void Init(UIToolkit fontsToolkit, UIToolkit sprites) {
        Debug.Log(fontsToolkit);
        UIText font = new UIText(fontsToolkit, "futura-25", "futura-25.png");
        // The wrap width is 88% of the screen. With Screen.width 1000 and scaleFactor 1, text
        // wraps at 880 and starts at x 60.
        font.lineWrapWidth = Screen.width * (1 - textpadding) / UI.scaleFactor;
        font.wrapMode = UITextLineWrapMode.MinimumLength;
        text = font.addTextInstance(RandomRateText(), 0, 0, 1f, 0, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Top);
        text.positionFromTopLeft(texty, textpadding / 2.0f, UIyAnchor.Center, UIxAnchor.Left);
        text.parentUIObject = this;

        rateInfo = sprites.textureInfoForFilename("rate-button.png");
        // The button row sits just below the text but is clamped to stay on screen. For example,
        // height 800, text height 100 and button height 80 give min(450.1, 720), about 450.
        float y = Mathf.Min(((Screen.height * texty) + 0.1f + text.height / 2.0f) / UI.scaleFactor, (Screen.height - rateInfo.sourceSize.y)/ UI.scaleFactor);

        later = UIZoomButton.create(sprites, "later-button.png", "later-button.png", 0, 0);
        later.pixelsFromTopLeft((int)y, (int)(Screen.width * textpadding / UI.scaleFactor), UIyAnchor.Top,  UIxAnchor.Left);

        later.onTouchUpInside += delegate(UIButton a) {
            onDialogDone(false);
            Analytics.instance.OnRateDialogClosed(false);
        };

        rate = UIZoomButton.create(sprites, "rate-button.png", "rate-button.png", 0, 0);
        // Placed so that the rate button's right edge meets the right padding.
        rate.pixelsFromTopLeft((int)y, (int)((Screen.width * (1 - textpadding) - rate.width) / UI.scaleFactor), UIyAnchor.Top, UIxAnchor.Left);

        rate.onTouchUpInside += delegate(UIButton a) {            
            onDialogDone(true);
            GGSupportMenu.instance.showRateApp(ConfigBase.instance.rateProvider);
            Analytics.instance.OnRateDialogClosed(true);
        };

        addChild(rate, later);
    }

    public string RandomRateText() {
        // Range with int arguments excludes the upper bound, so the index runs from 0 to Length-1.
        return rateTexts[UnityEngine.Random.Range(0, rateTexts.Length) % rateTexts.Length];
    }

    /// <summary>
    /// Text height changes with the message, so both buttons are repositioned with the same rule
    /// used in Init.
    /// </summary>
    public void SetText(string newText) {
        text.text = newText;
        float y = Mathf.Min(((Screen.height * texty) + 0.1f + text.height / 2.0f) / UI.scaleFactor, (Screen.height - rateInfo.sourceSize.y) / UI.scaleFactor);
        later.pixelsFromTopLeft((int)y, (int)(Screen.width * textpadding / UI.scaleFactor), UIyAnchor.Top, UIxAnchor.Left);
        rate.pixelsFromTopLeft((int)y, (int)((Screen.width * (1 - textpadding) - rate.width) / UI.scaleFactor), UIyAnchor.Top, UIxAnchor.Left);
    }

    protected override void layoutChildren() {
        // The text is refreshed explicitly because it is positioned against this layer without
        // being one of its children.
        text.refreshPosition();
        base.layoutChildren();
    }

    public event DialogDoneDelegate onDialogDone;
    public delegate void DialogDoneDelegate(bool success);
}
