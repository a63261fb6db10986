/*
 * Drives the main menu scene as a set of layers, with only one active at a time. SetActiveLayer
 * swaps layers with a horizontal slide and pushes the outgoing layer onto a history stack on
 * forward moves; GoBack pops it again. Start builds every layer once and wires their events to
 * handlers that fill in a shared MatchParameters step by step, until a country pick starts the
 * match, tournament or league flow. A single DialogLayer serves every prompt, and the tag set just
 * before it is shown decides what its answer does.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using ProtoBuf;

public class Menu : MonoBehaviour {

    UIToolkit sprites;
    UIToolkit sprites2;
    UIToolkit fonts;

    public UIToolkit adsToolkit;

    /// <summary>
    /// Layers left by forward navigation, most recent on top. GoBack pops from here and falls back
    /// to the main menu when it is empty.
    /// </summary>
    Stack<LayerBase> history = new Stack<LayerBase>();

    MainMenuLayer mainMenuLayer;
    SelectCountryLayer selectCountry;
    SelectCountryLayer selectOpponent;
    DifficultySelectLayer difficultyLayer;
    RateAppLayer rateAppLayer;
    LeagueLayer leagueLayer;
    /// <summary>
    /// Layer currently shown. It is null until the first SetActiveLayer call, which shows that
    /// layer without animation.
    /// </summary>
    LayerBase activeLayer;
    DialogLayer dialogLayer;

    /// <summary>
    /// Tournament chosen on the tournament layer, kept until the country pick passes it to
    /// CreateTournament.
    /// </summary>
    int tournamentType;
    TournamentSelectLayer tournamentSelectLayer;

    /// <summary>
    /// Match settings collected across layers (game mode, difficulty and both flags), handed to
    /// MatchController.InitParameters before the match scene loads.
    /// </summary>
    MatchController.MatchParameters parameters;

    /// <summary>
    /// True while ChangeLayerAnim runs. SetActiveLayer ignores requests during that time, so two
    /// slides never overlap.
    /// </summary>
    private bool inAnimation = false;
    /// <summary>
    /// Keeps the DoAnimateHand loop running; showTutorial(false) clears it.
    /// </summary>
    private bool animateHand;

    /// <summary>
    /// Values written to dialogLayer.tag so that onDialogDone knows which prompt the shared dialog
    /// is answering.
    /// </summary>
    private static int ExitDialogTag = 1;
    private static int LikeDialogTag = 0;
    private static int BuyDialogTag = 2;
    private static int NoMoneyDialogTag = 3;
    private static int TipDialogTag = 4;

    private UIText futura14;
    private UIText futura19;

    private void Awake() {
        Time.timeScale = 2f;

        PlayerSettings settings = PlayerSettings.instance;

        Debug.Log("Creating android banner");       
        Ads.instance.createBanner();     
    }

    /// <summary>
    /// Showing starts the hand animation. Hiding only clears the flag, so the running loop ends
    /// after its current cycle.
    /// </summary>
    private void showTutorial(bool show) {
        mainMenuLayer.showTutorial(show);
        animateHand = show;
        if (show) {
            StartCoroutine("DoAnimateHand");
        }
    }

	private void Start() {
        // Toolkits are found by scene object name, so those objects must exist when Start runs.
        // The fonts are made before createMainMenuLayer because it hands them to the tournament
        // layer.
        sprites = GameObject.Find ("UIToolkit-Sprites").GetComponent<UIToolkit> ();
        sprites2 = GameObject.Find("UIToolkit-Sprites2").GetComponent<UIToolkit>();
        fonts = GameObject.Find  ("UIToolkit-Fonts").GetComponent<UIToolkit> ();

        futura14 = new UIText (fonts, "futura-14", "futura-14.png");
        futura19 = new UIText (fonts, "futura-19", "futura-19.png");

        parameters = new MatchController.MatchParameters();

        createMainMenuLayer();
        Analytics.instance.ReportScreen("Main");

        PlayerSettings settings = PlayerSettings.instance;
        // First launch only. The flag is saved before the tutorial shows, so the tutorial appears
        // once even if the app closes during it.
        if (!settings.Model.shownMainMenuTutorial) {
            settings.Model.shownMainMenuTutorial = true;
            settings.Save();
            showTutorial(true);

            ConfigBase configBase = ConfigBase.instance;
            // The promotion tip appears only to promoted users with a non-empty message, and only
            // on that first launch.
            if (configBase.isPromotedUser && !string.IsNullOrEmpty(configBase.promotionMessage)) {
                ShowTipDialog(configBase.promotionMessage);
            }
        }

        Ads.instance.hideBanner(false);
    }

    /// <summary>
    /// Returns to the previous layer without pushing the current one. With empty history it targets
    /// the main menu, which SetActiveLayer ignores if it is already active.
    /// </summary>
    private void GoBack() {
        LayerBase layerToShow = mainMenuLayer;
        if (history.Count > 0) {
            layerToShow = history.Pop();
            Debug.Log("Remove layer from queue " + history.Count);
        }
        SetActiveLayer(layerToShow, true);
    }

    /// <summary>
    /// Calls onExit on the old layer and onEnter on the new one right away, then starts the slide.
    /// A request for the active layer, or one made during a slide, is dropped, so callers cannot
    /// assume the switch happened.
    /// </summary>
    private void SetActiveLayer(LayerBase layer, bool isBack) {
        if (layer == activeLayer || inAnimation) {
            return;
        }

        if (activeLayer != null) {
            activeLayer.onExit();
            if (!isBack) {
                Debug.Log("Add layer to queue " + history.Count);
                history.Push(activeLayer);
            }
            StartCoroutine(ChangeLayerAnim(activeLayer, layer, isBack));
        } else {
            layer.hidden = false;
        }
        layer.onEnter();
        activeLayer = layer;
    }

    /// <summary>
    /// Slides the new layer in and the old one out over 0.25 s. Forward with Screen.width 800, the
    /// new layer moves from x 800 to 0 and the old one to -800; going back reverses the sides. The
    /// old layer is hidden only after the wait, and inAnimation is cleared last.
    /// </summary>
    private IEnumerator ChangeLayerAnim(LayerBase oldActiveLayer, LayerBase newActiveLayer, bool isBack) {
        inAnimation = true;
        // wait for init to finish on other side
        yield return null;
        float duration = 0.25f;
        Vector3 newLayerStartPos = new Vector3(0, 0, newActiveLayer.localPosition.z);
        Vector3 newLayerEndPos = new Vector3(0, 0, newActiveLayer.localPosition.z);
        newActiveLayer.hidden = false;

        if (isBack) {
            newLayerStartPos.x = -Screen.width;
        } else {
            newLayerStartPos.x = Screen.width;
        }
        newActiveLayer.fromTo(duration, UIAnimationProperty.Position, newLayerStartPos, newLayerEndPos, Easing.Linear.easeOut);
        oldActiveLayer.fromTo(duration, UIAnimationProperty.Position, oldActiveLayer.localPosition, new Vector3(-newLayerStartPos.x, 0, oldActiveLayer.localPosition.z), Easing.Linear.easeOut);
        yield return new WaitForSeconds(duration);
        oldActiveLayer.hidden = true;
        inAnimation = false;
    }

    private void createMainMenuLayer() {
        // The background is stretched to cover the screen but never shrunk. For example, a
        // 1280-wide screen with a 1024-wide image gives x scale 1.25, while a narrower screen
        // keeps 1.
        var bg = sprites2.addSprite("menu-background.png", 0, 0, 8);
        Vector3 scale = bg.scale;
        scale.x = Mathf.Max(Screen.width / bg.width, 1);
        scale.y = Mathf.Max(Screen.height / bg.height, 1);
        bg.scale = scale;

        // Every layer is created once and hidden; SetActiveLayer later reveals one at a time.
        mainMenuLayer = new MainMenuLayer();
        mainMenuLayer.Init(sprites, sprites2, fonts, adsToolkit);
        mainMenuLayer.hidden = true;

        Debug.Log("Main menu layer initialized");

        selectCountry = new SelectCountryLayer();
        selectCountry.Init(sprites, sprites2, fonts, "select-country-label.png");
        selectCountry.hidden = true;

        selectOpponent = new SelectCountryLayer();
        selectOpponent.Init(sprites, sprites2, fonts, "select-opponent-label.png");
        selectOpponent.hidden = true;

        difficultyLayer = new DifficultySelectLayer();
        difficultyLayer.Init(sprites, sprites2);
        difficultyLayer.hidden = true;

        rateAppLayer = new RateAppLayer();
        rateAppLayer.Init(fonts, sprites);
        rateAppLayer.hidden = true;

        dialogLayer = new DialogLayer();
        // One dialog instance is reused for all prompts. Each Show method resets its tag, text and
        // style before showing it.
        dialogLayer.Init(fonts, sprites, null, DialogLayer.Style.YesNo);
        dialogLayer.SetText("Exit App?");
        dialogLayer.hidden = true;

        tournamentSelectLayer = new TournamentSelectLayer();
        tournamentSelectLayer.Init(fonts, sprites, sprites2, futura14, futura19);
        tournamentSelectLayer.hidden = true;
        tournamentSelectLayer.onBack += delegate {
            GoBack();
        };
        // Owned tournaments go straight to country selection in tournament mode. Others open the
        // buy dialog or the not-enough-coins dialog.
        tournamentSelectLayer.onTournamentSelected += delegate(int tournamentType) {
            if (PlayerInventory.instance.isTournamentOwned(tournamentType))
            {
                this.tournamentType = tournamentType;
                parameters.gameMode = MatchController.GameMode.GameModeTournament;
                SetActiveLayer(selectCountry, false);
            } else
            {
                ShowTournamentDialog (tournamentType);
            }
        };

        // Yes on the exit prompt quits. Yes on the like prompt opens the page and, only when the
        // network is connected, saves the like and hides the reward. Yes on the buy prompt spends
        // coins through BuyTournament. Every other case, including no, goes back.
        dialogLayer.onDialogDone += delegate(bool success) {
            if (success) {
                if (dialogLayer.tag == ExitDialogTag) {
                    Debug.Log("Quit");
                    Application.Quit();
                } else if (dialogLayer.tag == LikeDialogTag) {
                    Debug.Log("Like");
                    GGSupportMenu.instance.showFacebookLike();
                    if (GGSupportMenu.instance.isNetworkConnected())
                    {
                        mainMenuLayer.hideLikeReward(true);
                        PlayerSettings.instance.Model.playerLikedFacebookPage = true;
                        PlayerSettings.instance.Save();
                    }
                    GoBack();
                } else if (dialogLayer.tag == BuyDialogTag) {
                    BuyTournament(dialogLayer.data);
                    GoBack();
                } else {
                    GoBack();
                }
            } else {
                GoBack();
            }
        };

        leagueLayer = new LeagueLayer();
        // The league layer is built now only if a league is running. Otherwise the league branch
        // of country selection builds it after creating the league.
        if (LeagueController.instance.isLeagueInProgress()) {
            leagueLayer.Init(sprites, sprites2, fonts);
        }
        leagueLayer.hidden = true;

        rateAppLayer.onDialogDone += delegate(bool success) {
            GoBack();
        };

        mainMenuLayer.onArcade += delegate {
            showTutorial(false);
            parameters.gameMode = MatchController.GameMode.GameModeArcade;
            SetActiveLayer(difficultyLayer, false);
        };
        mainMenuLayer.onLeague += delegate {
            parameters.gameMode = MatchController.GameMode.GameModeLeague;
            showTutorial(false);
            if (!LeagueController.instance.isLeagueInProgress()) {
                SetActiveLayer(selectCountry, false);
            } else {
                SetActiveLayer(leagueLayer, false);
            }
        };
        mainMenuLayer.onRate += delegate {
            Debug.Log("On rate");
            rateAppLayer.SetText(rateAppLayer.RandomRateText());
            SetActiveLayer(rateAppLayer, false);
        };
        mainMenuLayer.onLike += delegate {
            ShowLikeDialog();
        };
        mainMenuLayer.onTournament += delegate {
            SetActiveLayer(tournamentSelectLayer, false);
        };

        difficultyLayer.onBack += delegate {
            GoBack();
        };

        difficultyLayer.onDifficultySelect += delegate(PlayerInventory.Item item) {
            parameters.difficulty = item;
            SetActiveLayer(selectCountry, false);
        };

        selectCountry.onBack += delegate {
            Debug.Log("On back");
            GoBack();
        };

        // The tag is the flag index, and its use depends on the game mode set by the main menu
        // button that started the flow. Tournament creates the tournament and loads its scene,
        // arcade stores player 1 and asks for the opponent, and any other mode (league) creates
        // the league.
        selectCountry.onCountrySelected += delegate(int tag) {
            if (parameters.gameMode == MatchController.GameMode.GameModeTournament) {
                TournamentController.instance.CreateTournament(tournamentType, tag);
                Application.LoadLevel("TournamentScene");
            } else if (parameters.gameMode == MatchController.GameMode.GameModeArcade) {
                parameters.player1Flag = tag;
                SetActiveLayer(selectOpponent, false);
            } else {
                LeagueController.instance.CreateLeagueWithFlag(tag);
                leagueLayer.Init(sprites, sprites2, fonts);
                leagueLayer.hidden = true;
                SetActiveLayer(leagueLayer, false);
                // Drops the country layer that SetActiveLayer just pushed, so going back from the
                // league layer skips country selection and lands on the layer before it.
                history.Pop();
            }
        };

        selectOpponent.onBack += delegate {
            GoBack();
        };

        selectOpponent.onCountrySelected += delegate(int tag) {
            parameters.player2Flag = tag;
            // The arcade flow ends here with mode, difficulty and both flags set; the static
            // InitParameters carries them into MatchScene.
            MatchController.InitParameters = parameters;
            Application.LoadLevel("MatchScene");
        };

        leagueLayer.onBack += delegate {
            GoBack();
        };

        // The first activation has no previous layer, so the main menu appears without a slide or
        // a history entry.
        SetActiveLayer(mainMenuLayer, false);
    }

    /// <summary>
    /// On resume, the rate prompt is pushed over whatever layer is active if the settings allow
    /// asking.
    /// </summary>
    void OnApplicationPause(bool paused) {
        if (!paused)
        {
            if (PlayerSettings.instance.CanAskForRateAppOnStart())
            {
                SetActiveLayer(rateAppLayer, false);
            }
        }
    }

	/// <summary>
	/// Refreshes both main menu badges every fixed step and drives the league layer through its
	/// Update method.
	/// </summary>
	void FixedUpdate() {
        LeagueController leagueController = LeagueController.instance;
        if (mainMenuLayer != null)
        {
            mainMenuLayer.showLeagueExclamationBadge(leagueController.isNextMatchActive());
            mainMenuLayer.showTournamentExclamationBadge(PlayerInventory.instance.canPlayerBuyTournament());
        }

        if (leagueLayer != null) {
            leagueLayer.Update();
        }
	}

    /// <summary>
    /// Rechecks the balance at purchase time and does nothing when coins are short. For example,
    /// 500 coins and a price of 300 buy the tournament and save 200 coins.
    /// </summary>
    void BuyTournament(int tournamentType) {
        PlayerSettings settings = PlayerSettings.instance;
        PlayerInventory inventory = PlayerInventory.instance;
        int coins = settings.Model.coins;
        int price = inventory.priceForTournament(tournamentType);
        if (price <= coins) {
            inventory.buyTournament(tournamentType);
            settings.Model.coins -= price;
            settings.Save();
        }
    }

    /// <summary>
    /// Picks the dialog by balance. With enough coins it shows a yes/no purchase prompt that stores
    /// the tournament in dialogLayer.data for BuyTournament; otherwise it shows an ok-only notice
    /// whose answer just goes back.
    /// </summary>
    void ShowTournamentDialog(int tournamentType) {
        PlayerSettings settings = PlayerSettings.instance;
        PlayerInventory inventory = PlayerInventory.instance;
        
        int coins = settings.Model.coins;
        int price = inventory.priceForTournament(tournamentType);
        if (price <= coins)
        {
            dialogLayer.tag = BuyDialogTag;
            dialogLayer.data = tournamentType;
            dialogLayer.SetText ("Buy " + inventory.tournamentName(tournamentType) + " for " + price + " coins?");
            dialogLayer.SetStyle (DialogLayer.Style.YesNo);
        } else
        {
            dialogLayer.tag = NoMoneyDialogTag;
            dialogLayer.SetText ("Not enough coins! Play more matches to earn coins. You can also like our facebook page.");
            dialogLayer.SetStyle (DialogLayer.Style.Ok);
        }

        SetActiveLayer(dialogLayer, false);
    }

    void ShowTipDialog(string message) {
        dialogLayer.tag = TipDialogTag;
        dialogLayer.SetText(message);
        dialogLayer.SetStyle(DialogLayer.Style.Ok);
        SetActiveLayer(dialogLayer, false);
    }

    void ShowExitDialog() {
        dialogLayer.tag = ExitDialogTag;
        dialogLayer.SetText("Exit App?");
        dialogLayer.SetStyle(DialogLayer.Style.YesNo);
        SetActiveLayer(dialogLayer, false);
    }

    void ShowLikeDialog() {
        dialogLayer.tag = LikeDialogTag;
        dialogLayer.SetText("Like Our Facebook page and win Free coins. We post all our Free games and updates there!");
        dialogLayer.SetStyle(DialogLayer.Style.YesNo);
        SetActiveLayer(dialogLayer, false);
    }

    void Update() {
        // Escape acts as back while there is history, which includes closing a dialog; on the root
        // layer it asks to exit instead.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (history.Count > 0) {
                GoBack();
            } else {
                ShowExitDialog();
            }
        }
    }

    /// <summary>
    /// Moves the hand by +20 on x and -20 on y over one second, then back over one second,
    /// repeating. animateHand is checked only between cycles.
    /// </summary>
    IEnumerator DoAnimateHand() {
        Vector3 handPos = mainMenuLayer.tutorialHand.localPosition;
        while (animateHand) {
            float duration = 1f;
            float distance = 20f;

            mainMenuLayer.tutorialHand.to(duration, UIAnimationProperty.Position, handPos + new Vector3(distance, -distance, 0), Easing.Linear.easeInOut);
            yield return new WaitForSeconds(duration);
            mainMenuLayer.tutorialHand.to(duration, UIAnimationProperty.Position, handPos, Easing.Linear.easeInOut);
            yield return new WaitForSeconds(duration);
        }
    }

    private UIButton CreateScaleButton(string filename) {
        var button = UIButton.create(sprites, filename, filename, 0, 0);
        return button;
    }
}
