/*
 * Runs the in-match overlay: score labels and game lights for two players, a pause menu, a leave
 * dialog, a rate prompt and timed banners. Init must run first. It finds three toolkits by scene
 * object name and builds every element hidden. The host learns about pausing through the onPause
 * and onResume events, which the pause menu, dialog and rate layer raise. Update watches for
 * Escape and drives the success dialog's progress bar after animateProgress sets its start and
 * end. The score area uses a wide layout when three score-card widths fit across the screen and a
 * compact one otherwise.
 */
using UnityEngine;
using System.Collections;

public class MatchUI : MonoBehaviour
{
  public UIToolkit spritesToolkit;
  public UIToolkit sprites2Toolkit;

  public UIToolkit fontsToolkit;
  public UIText font;
  public UIText bigFont;

  // Dialogs.
  public DialogLayer dialog;

  private UITextInstance player1ScoreLabel;
  private UITextInstance player2ScoreLabel;
  private UITextInstance scoreLabel;


  public UISprite gameStartLabel;
  public UISprite youLoseLabel;
  public UISprite youWinLabel;
  public UISprite changeServiceLabel;
  public UISprite letLabel;

  private float distanceFromBall = 0.5f;

  private UISprite paddle;
  private UISprite ball;
  private UISprite hand;

  private UISprite lineBackground;
  private UITextInstance bigText;

  private Vector3 paddleIdlePosition;
  private Vector3 handIdlePosition;
  private Vector3 ballIdlePosition;

  private float topy;

  private GameLights player1Lights;
  private GameLights player2Lights;

  private LayerBase pauseMenu;
  private RateAppLayer rateLayer;

  private UISprite player1Bck;

  public delegate void OnCompleteDelegate();
  public event OnCompleteDelegate onPause;
  public event OnCompleteDelegate onResume;
  public event OnCompleteDelegate onRateComplete;

  private SuccessDialog successDialog;

  private bool inTutorial;

  /// <summary>
  /// A row of lights, each an off sprite and an on sprite at the same spot.
  /// CreateCenteredOnPosition must run before TurnOn, because until then both arrays hold nulls.
  /// </summary>
  public class GameLights
  {
    private UISprite[] offLights;
    private UISprite[] onLights;

    public GameLights(int numLights)
    {
      offLights = new UISprite[numLights];
      onLights = new UISprite[numLights];
    }

    public void TurnOn(int numLights)
    {
      for(var i = 0; i < onLights.Length; i++)
      {
        // Lights with an index below numLights show as on. With two lights, TurnOn(1) lights the
        // first only, any value of 2 or more lights both, and 0 or less leaves both off.
        var on = i < numLights;
        onLights[i].hidden = !on;
        offLights[i].hidden = on;
      }
    }

    public void CreateCenteredOnPosition(Vector2 position, UIToolkit spriteToolkit)
    {
      var textureInfo = spriteToolkit.textureInfoForFilename("game-light-off.png");
      var gap = 2f;
      // The row starts Length/2 (integer division) slots left of position.x. With width 20, gap 2,
      // scale 1 and x 100, two lights start at 78 and 100.
      var x = position.x - (textureInfo.sourceSize.x + gap) / UI.scaleFactor * (onLights.Length / 2);
      // Subtracting half the scaled texture height centres the row vertically on position.y.
      var y = position.y - textureInfo.sourceSize.y * 0.5f / UI.scaleFactor;

      for(var i = 0; i < onLights.Length; i++)
      {
        var offLight = spriteToolkit.addSprite("game-light-off.png", (int)x, (int)y);
        offLight.pixelsFromTopLeft((int)y, (int)x);
        var onLight = spriteToolkit.addSprite("game-light-on.png", (int)x, (int)y);
        onLight.pixelsFromTopLeft((int)y, (int)x);

        // Both sprites share one spot, and hiding the on sprite makes every light start as off.
        onLight.hidden = true;

        onLights[i] = onLight;
        offLights[i] = offLight;

        x += (textureInfo.sourceSize.x + gap) / UI.scaleFactor;
      }
    }
  }

  /// <summary>
  /// These fields hold the state of the one progress tween that Update advances. A new call to
  /// animateProgress restarts it from zero.
  /// </summary>
  private bool inProgressAnimation = false;
  private float progressTime;
  private float progressDuration;
  private float progressStartVal;
  private float progressEndVal;

  void animateProgress(float duration, float start, float end)
  {
    progressTime = 0;
    progressDuration = duration;
    progressStartVal = start;
    progressEndVal = end;

    inProgressAnimation = true;
  }

  public void Init(int player1Flag, int player2Flag)
  {
    // The scene must contain objects with these exact names that carry a UIToolkit.
    fontsToolkit = GameObject.Find("UIToolkit-Fonts").GetComponent<UIToolkit>();
    spritesToolkit = GameObject.Find("UIToolkit-Sprites").GetComponent<UIToolkit>();
    sprites2Toolkit = GameObject.Find("UIToolkit-Sprites2").GetComponent<UIToolkit>();
    font = new UIText(fontsToolkit, "futura-32", "futura-32.png");

    player1Lights = new GameLights(2);
    player2Lights = new GameLights(2);

    lineBackground = spritesToolkit.addSprite("line-background.png");
    // The band is stretched to the full screen width at its own height. Both message animations
    // share it as a backdrop.
    lineBackground.setSize(Screen.width, lineBackground.height);

    lineBackground.hidden = true;

    bigFont = new UIText(fontsToolkit, "futura-gradient-40", "futura-gradient-40.png");
    // This text starts empty and hidden. Only the string overload of showMessage fills and shows
    // it.
    bigText = bigFont.addTextInstance(string.Empty, 0, 0);
    bigText.verticalAlignMode = UITextVerticalAlignMode.Bottom;
    bigText.hidden = true;

    var gap = 2f;



    // This is the centred "x - y" flash that showScoreAnim fades in and out.
    scoreLabel = bigFont.addTextInstance("0 - 0", 0, 0);
    scoreLabel.alignMode = UITextAlignMode.Center;
    scoreLabel.positionCenter();
    scoreLabel.hidden = true;

    dialog = new DialogLayer();
    dialog.Init(fontsToolkit, spritesToolkit, null, DialogLayer.Style.YesNo);
    dialog.hidden = true;
    // Both answers hide the dialog and the pause menu, which raises onResume. Only a yes then
    // loads MenuScene.
    dialog.onDialogDone += delegate(bool success) {
      dialog.hidden = true;
      hidePauseMenu();
      if (success)
        Application.LoadLevel("MenuScene");
    };

    gameStartLabel = sprites2Toolkit.addSprite("game-start.png");
    gameStartLabel.hidden = true;
    youWinLabel = sprites2Toolkit.addSprite("you-win.png");
    youWinLabel.hidden = true;
    youLoseLabel = sprites2Toolkit.addSprite("you-lose.png");
    youLoseLabel.hidden = true;

    changeServiceLabel = sprites2Toolkit.addSprite("change-service.png");
    changeServiceLabel.hidden = true;

    letLabel = sprites2Toolkit.addSprite("let.png");
    letLabel.hidden = true;


    // topy, at 52, is the top offset both score layouts start from.
    topy = gap + 50;
    var textureInfo = spritesToolkit.textureInfoForFilename("score-card-background.png");


    // Example: a 300-pixel card on a 1024-wide screen gives 900 < 1024, so the wide layout is
    // used. On an 800-wide screen the compact one is used. Only the wide layout sets player1Bck,
    // which SetScore tests.
    if (textureInfo.sourceSize.x * 3 < Screen.width)
    {
      createUIBig(player1Flag, player2Flag);
    }
    else
    {
      createUISmall(player1Flag, player2Flag);
    }

    // Pause menu.
    gap = 10;
    pauseMenu = new LayerBase();
    var button = UIZoomButton.create(sprites2Toolkit, "play-button.png", "play-button.png");
    button.positionCenter();
    button.onTouchUpInside += delegate(UIButton a) { hidePauseMenu(); };

    if (MatchController.InitParameters.gameMode == MatchController.GameMode.GameModeArcade) {
      var retryButton = UIZoomButton.create(sprites2Toolkit, "restart-button.png", "restart-button.png");
      // Restart sits left of the play button, gap points away from its edge. It exists only in
      // arcade mode.
      retryButton.pixelsFromCenter(0, (int)(-(retryButton.width + button.width) / UI.scaleFactor * 0.5f - gap), UIyAnchor.Center, UIxAnchor.Center);
      retryButton.onTouchUpInside += delegate(UIButton a) {
        Application.LoadLevel("MatchScene");
      };

      pauseMenu.addChild(retryButton);
    }

    var exitButton = UIZoomButton.create(sprites2Toolkit, "menu-button.png", "menu-button.png");
    // The menu button goes right of centre by half the play button's width plus gap, measured to
    // its left edge.
    exitButton.pixelsFromCenter(0, (int)(button.width / UI.scaleFactor * 0.5f + gap), UIyAnchor.Center, UIxAnchor.Left);
    exitButton.onTouchUpInside += delegate(UIButton a) {
      // Arcade mode leaves at once. Other modes hide the pause menu and ask first. The dialog's
      // handler then calls hidePauseMenu, which raises onResume before any scene load.
      if (MatchController.InitParameters.gameMode == MatchController.GameMode.GameModeArcade) {
        Application.LoadLevel("MenuScene");
      } else {
        pauseMenu.hidden = true;
        dialog.ShowYesNoWithText("If you leave now this game will count as a lose and you will lose all points and progress! Leave?");
      }
    };
    pauseMenu.addChild(button, exitButton);
    pauseMenu.hidden = true;


    var pauseButton = UIZoomButton.create(sprites2Toolkit, "pause-button.png", "pause-button.png");
    var pausePanel = new LayerBase();
    pauseButton.pixelsFromBottomRight(0, 0, UIyAnchor.Bottom, UIxAnchor.Right);
    // The bottom-right pause button toggles the menu, so each press raises either onPause or
    // onResume.
    pauseButton.onTouchUpInside += delegate(UIButton a) {
      Debug.Log("On pause");
      if (pauseMenu.hidden == true)
        showPauseMenu();
      else
        hidePauseMenu();
    };
    pausePanel.addChild(pauseButton);

    rateLayer = new RateAppLayer();
    rateLayer.Init(fontsToolkit, spritesToolkit);
    // The answer is not used. Closing the prompt raises onResume, hides it, then raises
    // onRateComplete.
    rateLayer.onDialogDone += delegate(bool success) {
      onResume();
      rateLayer.hidden = true;
      onRateComplete();
    };
    rateLayer.hidden = true;

    successDialog = new SuccessDialog();
    successDialog.Init(spritesToolkit, sprites2Toolkit, fontsToolkit);
    successDialog.hidden = true;
  }

  /// <summary>
  /// The wide layout puts a score card at each top corner, each holding a flag, a score label and a
  /// lights row. Every spot is taken from the first card's size and position.
  /// </summary>
  void createUIBig(int player1Flag, int player2Flag)
  {
    var gap = 2f;

    var xOffset = gap;

    player1Bck = spritesToolkit.addSprite("score-card-background.png");
    player1Bck.pixelsFromTopLeft((int)topy, 0, UIyAnchor.Top, UIxAnchor.Left);
    var player2Bck = spritesToolkit.addSprite("score-card-background.png");
    // A scale of -1 on x flips the second card horizontally. It is placed at the right screen edge
    // to mirror the first card.
    player2Bck.scale = new Vector3(-1, 1, player2Bck.localScale.z);
    player2Bck.pixelsFromTopLeft((int)topy, Screen.width / UI.scaleFactor, UIyAnchor.Top, UIxAnchor.Left);

    player1ScoreLabel = font.addTextInstance("0");
    player1ScoreLabel.verticalAlignMode = UITextVerticalAlignMode.Top;
    player2ScoreLabel = font.addTextInstance("0");
    player2ScoreLabel.alignMode = UITextAlignMode.Right;
    player2ScoreLabel.verticalAlignMode = UITextVerticalAlignMode.Top;

    var flag1 = spritesToolkit.addSprite(GameConstants.Instance.FlagsFilenames[player1Flag]);
    // The card's y position is negated to get its distance from the top. The flag is then centred
    // vertically in the card by adding half the height difference.
    flag1.pixelsFromTopLeft((int)((-player1Bck.localPosition.y + (player1Bck.height - flag1.height) * 0.5f) / UI.scaleFactor), (int)xOffset, UIyAnchor.Top, UIxAnchor.Left);

    // The label is centred on the point three quarters across the card. With a 300-wide card and a
    // 40-wide label, x is 225 - 20 = 205.
    player1ScoreLabel.pixelsFromTopLeft((int)(topy + xOffset), (int)((player1Bck.localPosition.x + player1Bck.width * 0.75f - player1ScoreLabel.width * 0.5f) / UI.scaleFactor));
    player1Lights.CreateCenteredOnPosition(new Vector2((gap + player1Bck.width * 0.75f) / UI.scaleFactor, (-player1Bck.localPosition.y + gap + player1Bck.height * 0.75f) / UI.scaleFactor), spritesToolkit);


    var flag2 = spritesToolkit.addSprite(GameConstants.Instance.FlagsFilenames[player2Flag]);
    // The second flag shares the first flag's top and sits gap pixels in from the right edge.
    flag2.pixelsFromTopLeft((int)(-flag1.localPosition.y / UI.scaleFactor), (int)((Screen.width -  flag2.width - gap) / UI.scaleFactor));
    player2ScoreLabel.pixelsFromTopLeft((int)(topy + xOffset), (int)((Screen.width - player1Bck.width * 0.75f - player2ScoreLabel.width * 0.5f) / UI.scaleFactor));

    // The second lights row mirrors the first, centred three quarters of a card width in from the
    // right edge.
    player2Lights.CreateCenteredOnPosition(new Vector2(Screen.width / UI.scaleFactor - player1Bck.width * 0.75f / UI.scaleFactor, (-player1Bck.localPosition.y + gap + player1Bck.height * 0.75f) / UI.scaleFactor), spritesToolkit);
  }

  /// <summary>
  /// The compact layout has no cards. A flag sits in each top corner, with its lights just below
  /// and its score below the lights. player1Bck stays null here, so SetScore does not move the
  /// labels.
  /// </summary>
  void createUISmall(int player1Flag, int player2Flag)
  {
    var gap = 2;

    player1ScoreLabel = font.addTextInstance("0");
    player1ScoreLabel.alignMode = UITextAlignMode.Left;
    player1ScoreLabel.verticalAlignMode = UITextVerticalAlignMode.Top;

    player2ScoreLabel = font.addTextInstance("0");
    player2ScoreLabel.alignMode = UITextAlignMode.Right;
    player2ScoreLabel.verticalAlignMode = UITextVerticalAlignMode.Top;

    var textureInfo = spritesToolkit.textureInfoForFilename("game-light-off.png");

    var flag1 = spritesToolkit.addSprite(GameConstants.Instance.FlagsFilenames[player1Flag]);
    // Multiplying and then dividing by UI.scaleFactor leaves topy as it was.
    flag1.pixelsFromTopLeft((int)(topy * UI.scaleFactor / UI.scaleFactor), gap, UIyAnchor.Top, UIxAnchor.Left);
    // The lights are centred on the flag horizontally and placed half a light height plus a scaled
    // gap below the flag's bottom.
    player1Lights.CreateCenteredOnPosition(new Vector2((gap + flag1.width * 0.5f) / UI.scaleFactor, (-flag1.localPosition.y + UI.scaleFactor * gap + flag1.height + textureInfo.sourceSize.y * 0.5f) / UI.scaleFactor), spritesToolkit);

    // The score goes 1.2 light heights plus gap below the flag's bottom, so it clears the lights
    // row.
    player1ScoreLabel.pixelsFromTopLeft((int)((-flag1.localPosition.y + flag1.height + gap + textureInfo.sourceSize.y * 1.2f) / UI.scaleFactor), (int)((flag1.localPosition.x + gap * UI.scaleFactor) / UI.scaleFactor));

    var flag2 = spritesToolkit.addSprite(GameConstants.Instance.FlagsFilenames[player2Flag]);
    flag2.pixelsFromTopLeft((int)(-flag1.localPosition.y / UI.scaleFactor), (int)((Screen.width - flag2.width - gap) / UI.scaleFactor), UIyAnchor.Top, UIxAnchor.Left);

    player2Lights.CreateCenteredOnPosition(new Vector2((flag2.localPosition.x + flag2.width * 0.5f) / UI.scaleFactor, (-flag2.localPosition.y + UI.scaleFactor * gap + flag2.height + textureInfo.sourceSize.y * 0.5f) / UI.scaleFactor), spritesToolkit);
    // The label is centred under flag2 using its width when it still reads "0". Later text changes
    // do not re-centre it.
    player2ScoreLabel.pixelsFromTopLeft((int)((-flag2.localPosition.y + flag2.height + gap + textureInfo.sourceSize.y * 1.2f) / UI.scaleFactor), (int)((flag2.localPosition.x + (flag2.width - player2ScoreLabel.width) * 0.5f) / UI.scaleFactor));
  }

  /// <summary>
  /// This hides the pause menu without raising onResume and raises onPause. Resuming comes from the
  /// rate layer's done handler.
  /// </summary>
  public void showRateLayer()
  {
    pauseMenu.hidden = true;
    onPause();
    rateLayer.SetText(rateLayer.RandomRateText());
    rateLayer.hidden = false;
  }

  void Update()
  {
    // Escape always opens the menu rather than toggling it, and each press raises onPause again.
    if (Input.GetKeyDown(KeyCode.Escape))
    {
      showPauseMenu();
    }

    if (!inProgressAnimation)
      return;

    progressTime += Time.deltaTime;
    // The fraction is clamped to 0–1 so the bar stops at the end value. With duration 1 and 0.25 s
    // elapsed, going from 0.2 to 0.6 gives 0.3.
    var p = Mathf.Clamp01(progressTime / progressDuration);
    successDialog.progress.value = Mathf.Lerp(progressStartVal, progressEndVal, p);
    if (progressTime >= progressDuration)
      inProgressAnimation = false;
  }

  public void ShowSuccessDialog(string mainText, int score, int coins, float startValue, float endValue, OnCompleteDelegate onComplete)
  {
    successDialog.SetMainText(mainText);
    successDialog.SetScore(score);
    successDialog.SetCoins(coins);
    // The bar is set to the start value at once, so it never shows a stale value when the dialog
    // appears.
    successDialog.progress.value = startValue;
    StartCoroutine(doShowSuccessDialog(startValue, endValue, onComplete));
  }

  /// <summary>
  /// After one frame, the dialog drops in from a screen height above over 0.5 s and holds for 2 s.
  /// The bar then fills for 1 s and holds 4 s more, and the dialog leaves upward over 0.5 s. That
  /// is about 8 s before onComplete.
  /// </summary>
  IEnumerator doShowSuccessDialog(float startValue, float endValue, OnCompleteDelegate onComplete)
  {
    yield return null;
    successDialog.hidden = false;
    float duration = 0.5f;
    float pause = 2f;
    float progressDuration = 1f;

    successDialog.fromTo(duration, UIAnimationProperty.Position, successDialog.localPosition - new Vector3(0, Screen.height, 0), successDialog.localPosition, Easing.Exponential.easeOut);
    yield return new WaitForSeconds(duration + pause);

    animateProgress(progressDuration, startValue, endValue);
    yield return new WaitForSeconds(progressDuration + 2 * pause);

    successDialog.fromTo(duration, UIAnimationProperty.Position, successDialog.localPosition, successDialog.localPosition - new Vector3(0, Screen.height, 0), Easing.Back.easeIn);
    yield return new WaitForSeconds(duration);
    successDialog.hidden = true;
    if (onComplete != null)
      onComplete();
  }

  public void showPauseMenu()
  {
    pauseMenu.hidden = false;
    onPause();
  }

  void hidePauseMenu()
  {
    pauseMenu.hidden = true;
    onResume();
  }

  /// <summary>
  /// This maps points to tennis calls: 0, 1 and 2 become 0, 15 and 30, and 3 becomes 40. Beyond 3
  /// the leader reads "Adv." and any other player reads "40". So 4–3 shows "Adv." and "40", and 4–4
  /// shows "40" on both sides.
  /// </summary>
  string GameScoreToString(int score, int otherScore)
  {
    if (score < 3) {
      return (score * 15).ToString();
    }
    if (score == 3) {
      return "40";
    }
    if (score > otherScore)
    {
      return "Adv.";
    } else
    {
      return "40";
    }
  }

  /// <summary>
  /// The labels get the point calls, and the lights show games won. In the wide layout both labels
  /// are re-centred, because the text width changes, for example from "0" to "Adv.".
  /// </summary>
  public void SetScore(int player1Score, int player2Score, int player1GameScore, int player2GameScore)
  {
    player1ScoreLabel.text = GameScoreToString(player1Score, player2Score);
    player2ScoreLabel.text = GameScoreToString(player2Score, player1Score);
    var gap = 2f;
    if (player1Bck != null)
    {
      player2ScoreLabel.pixelsFromTopLeft((int)(topy + gap), (int)((Screen.width - player1Bck.width * 0.75f - player2ScoreLabel.width * 0.5f) / UI.scaleFactor));
      player1ScoreLabel.pixelsFromTopLeft((int)(topy + gap), (int)((player1Bck.localPosition.x + player1Bck.width * 0.75f - player1ScoreLabel.width * 0.5f) / UI.scaleFactor));
    }

    player1Lights.TurnOn(player1GameScore);
    player2Lights.TurnOn(player2GameScore);
  }

  public void showScoreAnim(int player1Score, int player2Score, OnCompleteDelegate onComplete)
  {
    // For example, scores 1 and 2 give "15 - 30".
    scoreLabel.text = GameScoreToString(player1Score, player2Score) + " - " + GameScoreToString(player2Score, player1Score);
    
    StartCoroutine(DoShowScoreAnim(onComplete));
  }

  /// <summary>
  /// The label fades in over 0.5 s, holds 1 s and fades out over 0.25 s. onComplete runs before the
  /// label is hidden.
  /// </summary>
  IEnumerator DoShowScoreAnim(OnCompleteDelegate onComplete)
  {
    yield return null;

    float duration = 0.5f;
    float showDuration = 1f;
    float outDuration = 0.25f;
    scoreLabel.hidden = false;
    scoreLabel.fromTo(duration, UIAnimationProperty.Alpha, 0, 1, Easing.Linear.easeOut);
    yield return new WaitForSeconds(duration + showDuration);
    scoreLabel.fromTo(outDuration, UIAnimationProperty.Alpha, 1, 0, Easing.Linear.easeOut);
    yield return new WaitForSeconds(outDuration);
    onComplete();
    scoreLabel.hidden = true;
  }

  public void showMessage(UISprite sprite, OnCompleteDelegate onComplete)
  {
    StartCoroutine(showMessageAnim(sprite, onComplete));
  }

  /// <summary>
  /// After a 1 s delay, the band slides in from the left in 0.1 s while the sprite grows from zero
  /// height over 0.4 s. It holds 3.4 s, and the band slides off right halfway through the sprite's
  /// collapse. Both messages share lineBackground, so overlapping calls move the same band.
  /// </summary>
  IEnumerator showMessageAnim(UISprite sprite, OnCompleteDelegate onComplete)
  {
    yield return null;
    float inDuration = 0.4f;
    float showDuration = inDuration + 3;
    float delay = 1f;
    yield return new WaitForSeconds(delay);

    var y = 0f;
    sprite.hidden = false;
    sprite.centerize();
    lineBackground.hidden = false;
    lineBackground.positionFromCenter(y);

    // The resting position is kept so the exit slide starts from it.
    var lbPosition = lineBackground.localPosition;
    // Slide line background in from off screen
    lineBackground.fromTo(inDuration / 4, UIAnimationProperty.Position, lineBackground.localPosition - new Vector3(Screen.width, 0, 0), lineBackground.localPosition, Easing.Linear.easeOut);

    sprite.positionFromCenter(y);
    sprite.scaleFromTo(inDuration, new Vector3(1, 0, 1), new Vector3(1, 1, 1), Easing.Linear.easeOut);

    yield return new WaitForSeconds(showDuration);
    sprite.scaleTo(inDuration, new Vector3(1, 0, 1), Easing.Linear.easeIn);
    yield return new WaitForSeconds(inDuration / 2);

    lineBackground.fromTo(inDuration / 2, UIAnimationProperty.Position, lbPosition, lbPosition + new Vector3(Screen.width, 0, 0), Easing.Linear.easeIn);
    yield return new WaitForSeconds(inDuration / 2);


    lineBackground.hidden = true;
    sprite.hidden = true;
    if (onComplete != null)
      onComplete();
  }

  public void showMessage(string text, OnCompleteDelegate onComplete)
  {
    StartCoroutine(showMessageAnim(text, onComplete));
  }

  /// <summary>
  /// After 0.5 s, the band enters from the left while the text enters from the right, each over
  /// 0.15 s. They hold 1.65 s, then both leave to opposite sides in 0.15 s.
  /// </summary>
  IEnumerator showMessageAnim(string text, OnCompleteDelegate onComplete)
  {
    yield return null;
    float inDuration = 0.15f;
    float showDuration = inDuration +  1.5f;
    float delay = 0.5f;
    yield return new WaitForSeconds(delay);

    var y = 0f;
    bigText.text = text;
    bigText.hidden = false;
    lineBackground.hidden = false;
    lineBackground.positionFromCenter(y);

    // Slide line background in from off screen
    var lbPosition = lineBackground.localPosition;
    lineBackground.fromTo(inDuration, UIAnimationProperty.Position, lineBackground.localPosition - new Vector3(Screen.width, 0, 0), lineBackground.localPosition, Easing.Linear.easeOut);

    // The bottom-aligned text is offset by half the difference between band and text height. A
    // band of 80 and text of 40 gives -20.
    bigText.pixelsFromCenter((int)(-(lineBackground.height - bigText.height) * 0.5f / UI.scaleFactor), 0);

    var textPosition = bigText.localPosition;
    bigText.fromTo(inDuration, UIAnimationProperty.Position, textPosition + new Vector3(Screen.width, 0, 0), textPosition, Easing.Linear.easeOut);

    yield return new WaitForSeconds(showDuration);

    bigText.fromTo(inDuration, UIAnimationProperty.Position, textPosition, textPosition - new Vector3(Screen.width, 0, 0), Easing.Linear.easeIn);
    lineBackground.fromTo(inDuration, UIAnimationProperty.Position, lbPosition, lbPosition + new Vector3(Screen.width, 0, 0), Easing.Linear.easeIn);
    yield return new WaitForSeconds(inDuration);

    lineBackground.hidden = true;
    bigText.hidden = true;
    if (onComplete != null)
      onComplete();
  }
}
