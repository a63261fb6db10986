/*
 * Shows three difficulty buttons stacked in the middle of the screen and a back button near the
 * bottom-left corner. Taps are forwarded to the onDifficultySelect and onBack events. Init sizes
 * every slot from the novice texture, so all three button images should be the same size.
 */
using UnityEngine;

public class DifficultySelectLayer : LayerBase {
  public delegate void OnDifficultyClick(PlayerInventory.Item item);

  public event OnDifficultyClick onDifficultySelect;
  public event OnClickAction onBack;

  public DifficultySelectLayer()
  { }

  public class ButtonDesc {
    public string filename;
    public PlayerInventory.Item item;

    public ButtonDesc(string filename, PlayerInventory.Item item) {
      this.filename = filename;
      this.item = item;
    }
  }

  public void Init(UIToolkit sprites, UIToolkit sprites2)
  {
    var buttonInfos = new ButtonDesc [] {
      new ButtonDesc("novice-difficulty.png", PlayerInventory.Item.EasyModeItem),
      new ButtonDesc("intermediate-difficulty.png", PlayerInventory.Item.MediumModeItem),
      new ButtonDesc("expert-difficulty.png", PlayerInventory.Item.HardModeItem)
    };

    var backTextureInfo = sprites2.textureInfoForFilename("back-arrow.png");

    var texInfo = sprites.textureInfoForFilename("novice-difficulty.png");
    // The gap between buttons is a tenth of the button height. With a height of 100 the gap is 10,
    // the stack is 330 tall, and on a 768-high screen y0 is 219.
    var verticalGap = texInfo.sourceSize.y * 0.1f;
    var height = texInfo.sourceSize.y;

    var totalHeight = (height + verticalGap) * buttonInfos.Length;
    var y0 = (Screen.height - totalHeight) / 2;
    var x0 = (Screen.width - texInfo.sourceSize.x) / 2;

    var x = x0;
    var y = y0;

    beginUpdates();
    foreach (var buttonInfo in buttonInfos) {
      var button = UIZoomButton.create(sprites, buttonInfo.filename, buttonInfo.filename);
      // Positions are computed in screen pixels, then divided by UI.scaleFactor before they are
      // passed on.
      button.pixelsFromTopLeft((int)(y / UI.scaleFactor), (int)(x / UI.scaleFactor));

      // Copying into a local gives each handler its own ButtonDesc, so a tap reports the item of
      // the button that was tapped.
      var currentItem = buttonInfo;
      button.onTouchUpInside += (a) => { onDifficultySelect(currentItem.item); };

      y += height + verticalGap;

      addChild(button);
    }

    // The back button sits verticalGap in from the left edge and verticalGap plus its own height
    // up from the bottom.
    var backButton = UIZoomButton.create(sprites2, "back-arrow.png", "back-arrow.png", (int)verticalGap, (int)(Screen.height - verticalGap - backTextureInfo.sourceSize.y));
    backButton.onTouchUpInside += (a) => { onBack(); };
    addChild(backButton);
    endUpdates();
  }
}
