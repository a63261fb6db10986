/*
 * Builds a modal dialog from a background sprite, a wrapped text block and three buttons, and
 * reports the user's choice through onDialogDone. Init must run first, because it creates the text
 * and buttons that SetStyle and SetText use. Un-hiding the layer reapplies dialogStyle, so YesNo
 * shows yes and cancel while Ok shows only ok.
 */
using UnityEngine;

public class DialogLayer : LayerBase
{
    public int data { get; set; }
    public enum Style
    {
        YesNo,
        Ok
    }

    public delegate void DialogDoneDelegate(bool success);

    public event DialogDoneDelegate onDialogDone;

    public Style dialogStyle;

    private UIButton yes;
    private UIButton ok;
    private UIButton cancel;

    private UISprite dialog;

    private UITextInstance text;

    private float textpadding = 0.4f;
    private float texty = 0.43f;

    /// <summary>
    /// Depth for the sprite and buttons; the text goes one step further, at -2.
    /// </summary>
    private int z = -1;

    public override bool hidden {
        get {
            return base.hidden;
        }

        set {
            base.hidden = value;
            // Reapplying the style on show keeps only the buttons of dialogStyle visible.
            if (!value) {
                SetStyle (dialogStyle);
            }
        }
    }
    public void Init (UIToolkit fontsToolkit, UIToolkit sprites, UIText font, Style dialogStyle)
    {
        dialog = sprites.addSprite ("dialog.png", 0, 0, z);

        dialog.positionCenter ();
        this.dialogStyle = dialogStyle;

        if (font == null) {
            font = new UIText (fontsToolkit, "futura-19", "futura-19.png");
        }

        float textpadding = 15;

        // Wraps at 90% of the dialog width in unscaled units, e.g. width 400 at scale 2 gives 180.
        font.lineWrapWidth = dialog.width * 0.9f / UI.scaleFactor;
        font.wrapMode = UITextLineWrapMode.MinimumLength;
        Color textColor = new Color (0.2627451f, 0.27450982f, 0.21176471f);
        var text = font.addTextInstance (string.Empty, 0, 0, 1, z - 1, textColor, UITextAlignMode.Left, UITextVerticalAlignMode.Top);

        // Puts the text 15 units below the dialog's top and 5% of its width in from its left edge.
        text.pixelsFromTopLeft ((int) (-dialog.localPosition.y / UI.scaleFactor + textpadding),
                               (int) ((dialog.localPosition.x + 0.05f * dialog.width) / UI.scaleFactor));

        this.text = text;
        addChild (text);

        cancel = UIZoomButton.create (sprites, "cancel-button.png", "cancel-button.png", 0, 0, z);
        cancel.pixelsFromCenter (60, -75);
        // Cancel reports false and yes reports true.
        cancel.onTouchUpInside += a => onDialogDone (false);
        yes = UIZoomButton.create (sprites, "ok-button.png", "ok-button.png", 0, 0, z);
        yes.pixelsFromCenter (60, 50);

        yes.onTouchUpInside += a => onDialogDone (true);

        ok = UIZoomButton.create (sprites, "ok-button.png", "ok-button.png", 0, 0, z);
        float ypadding = 15;
        // Centres ok horizontally and sets it 15 units above the dialog's bottom edge.
        ok.pixelsFromTopLeft ((int) ((-dialog.localPosition.y + dialog.height - ok.height) / UI.scaleFactor - ypadding), (int) ((dialog.localPosition.x + (dialog.width - ok.width) * 0.5f) / UI.scaleFactor));
        // With no listener, ok closes the dialog itself.
        ok.onTouchUpInside += a => {
            if (onDialogDone != null) {
                onDialogDone (false);
            } else {
                hidden = true;
            }
        };

        ok.hidden = true;
        addChild (dialog, yes, cancel, ok);
    }

    public void SetStyle (Style style)
    {
        dialogStyle = style;
        yes.hidden = style == Style.Ok;
        cancel.hidden = style == Style.Ok;
        ok.hidden = style == Style.YesNo;
    }

    public void SetText (string newText)
    {
        text.text = newText;
    }

    public void ShowOkWithText (string text)
    {
        SetText (text);
        // Un-hiding first applies the old style, then SetStyle switches to Ok.
        hidden = false;
        SetStyle (Style.Ok);
    }

    public void ShowYesNoWithText (string text)
    {
        SetText (text);
        hidden = false;
        SetStyle (Style.YesNo);
    }
}
