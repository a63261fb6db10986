/*
 * Builds the main menu in Init. On the left it places a rank progress bar with the score, one star
 * per rank and a level name. Along the bar's row it places three mode buttons (arcade, league,
 * tournament) scaled to fit. It also adds a like button with a free-coins label, a rate button, a
 * tutorial hand, two exclamation badges and an ad panel strip. Each button raises one of the
 * OnClickAction events. The show and hide methods set alpha to 0 or 1 and skip the write when
 * nothing changes. Only the two badge methods tolerate being called before Init has created their
 * sprite.
 */
using UnityEngine;

public class MainMenuLayer : LayerBase		
{
	public event OnClickAction onArcade;
	public event OnClickAction onLeague;
	public event OnClickAction onRate;
	public event OnClickAction onTournament;
	public UISprite tutorialHand;
	public event OnClickAction onLike;
	private UISprite likeReward;

	//red exclamation marks (times 2) on the league and tournament button
	UISprite exclamationBadge;
	UISprite tournamentExclamationBadge;

	UIToolkit sprites2;

	/// <summary>
	/// buttonz is the last argument to each of the three GGZoomButton.create calls.
	/// </summary>
	int buttonz = 4;

	public MainMenuLayer(){}

	public void showLeagueExclamationBadge(bool show)
	{
		if(exclamationBadge == null) {
			return;
		}
		Color c = exclamationBadge.color;
		c.a = (show) ? 1 : 0;
		if(exclamationBadge.color.a == c.a)
			return;
		exclamationBadge.color = c;
	}

	public void showTournamentExclamationBadge(bool show)
	{
		UISprite badge = tournamentExclamationBadge;
		if(badge == null) {
			return;
		}
		Color c = badge.color;
		c.a = (show) ? 1 : 0;
		if(badge.color.a == c.a)
			return;
		badge.color = c;
	}

	public void showTutorial(bool show)
	{
		Color c = tutorialHand.color;
		c.a = (show) ? 1 : 0;
		
		if(tutorialHand.color.a == c.a)
			return;
		
		tutorialHand.color = c;
	}

	/// <summary>
	/// Setting Color.white replaces any tint, and the whole colour is compared, so true gives alpha
	/// 0 and false gives alpha 1.
	/// </summary>
	public void hideLikeReward(bool hide)
	{
		Color c = Color.white;
		c.a = (hide) ? 0 : 1;
		
		if(likeReward.color != c) {
			likeReward.color = c;
		}
	}

    public void Init(UIToolkit sprites,UIToolkit sprites2,UIToolkit fonts, UIToolkit adToolkit)
	{
		this.sprites2 = sprites2;


		float lineSpacing = 10f;

		beginUpdates();

        var futura19 = new UIText(fonts,"futura-19", "futura-19.png");
		PlayerSettings playerSettings = PlayerSettings.instance;
		int rank = playerSettings.Rank();
        // The level shown is one above the zero-based rank, so rank 2 gives "Level 3 " followed by
        // NameForRank(2).
        string nameText = "Level " + (rank + 1) + " " + playerSettings.NameForRank(rank);

		//rank progress bar
		UISprite progressBackImage = sprites2.addSprite( "progress-back.png", 0, 0 );
		// The bar's back image is centred vertically, pushed lineSpacing below the middle, and
		// inset lineSpacing from the left.
		progressBackImage.pixelsFromTopLeft( (int)((Screen.height * 0.5f - progressBackImage.height * 0.5f + lineSpacing)/ UI.scaleFactor), (int)(lineSpacing/ UI.scaleFactor), UIyAnchor.Top, UIxAnchor.Left);

		// The fill is placed 1 px right of and below the back image's top-left corner. Its y is
		// negated because localPosition.y grows downward as a negative value.
		UIProgressBar progressBar = UIProgressBar.create(sprites2,"progress-fill.png",(int)progressBackImage.localPosition.x + 1, -(int)(progressBackImage.localPosition.y)+1,false,0);
		progressBar.resizeTextureOnChange = true;

		progressBar.value = playerSettings.RankProgress();
		Color oldColor = progressBackImage.color;
		oldColor.a = 0.25f;
		progressBackImage.color = oldColor;
		Debug.Log(progressBar);

		UITextInstance scoreText = futura19.addTextInstance( "Score: " + playerSettings.Model.score, 0f, 0f);
		scoreText.pixelsFromTopLeft( (int)((-progressBackImage.localPosition.y + progressBackImage.height * 0.5f + scoreText.height * 0.5f + lineSpacing * 0.25f)/ UI.scaleFactor), (int)(lineSpacing/ UI.scaleFactor));

		float starStart = lineSpacing / UI.scaleFactor;
		// This starHeight is half the back image's height above its top. Each star advances
		// starStart by its own width, so the stars form a row above the bar.
		float starHeight = ((-progressBackImage.localPosition.y - progressBackImage.height * 0.5f) ) / UI.scaleFactor;
		UISprite starSprite = null;
		// The loop runs rank times. With rank 0 it adds no stars and starSprite stays null.
		for(int starIndex = 0; starIndex != rank; ++starIndex) {
			starSprite = sprites.addSprite("small-star.png", 0, 0 );
			starSprite.pixelsFromTopLeft( (int)(starHeight - starSprite.height * 0.25f / UI.scaleFactor), (int)(starStart), UIyAnchor.Top, UIxAnchor.Left);
			starStart += starSprite.width /UI.scaleFactor;
			addChild(starSprite);
		}

		//use progress bar if no stars
		UISprite starAlignmentSprite = starSprite ?? progressBackImage;

		// The level name is placed half a sprite height above the last star, or above the progress
		// bar when there are no stars.
		starHeight = (-starAlignmentSprite.localPosition.y - starAlignmentSprite.height * 0.5f ) / UI.scaleFactor;
		starStart = lineSpacing / UI.scaleFactor;

		UITextInstance rankText = futura19.addTextInstance( nameText, 0f, 0f);
		rankText.pixelsFromTopLeft( (int)(starHeight - (rankText.height*0.5f + lineSpacing*0.25f) / UI.scaleFactor), (int)(starStart));

		//CREATE BUTTONS
		//***********************

		//Arcade Button
		GGZoomButton arcadeButton = GGZoomButton.create(sprites2,"arcade-button.png","arcade-button.png",0,0,buttonz);
		// These first positions are provisional. The loop below rescales and repositions all three
		// mode buttons.
		arcadeButton.pixelsFromTopLeft((int)((Screen.height * 0.5f - arcadeButton.height * 0.5f) / UI.scaleFactor), (int)((Screen.width - arcadeButton.width - lineSpacing )/ UI.scaleFactor),UIyAnchor.Top, UIxAnchor.Left );
		arcadeButton.onTouchUpInside += ( button ) =>
		{
			onArcade();
		};

		//League Button
		GGZoomButton leagueButton = GGZoomButton.create(sprites2,"league-button.png","league-button.png",0,0,buttonz);
		leagueButton.pixelsFromTopLeft((int)((-arcadeButton.localPosition.y - arcadeButton.height * 0.5f) / UI.scaleFactor), (int)((Screen.width - arcadeButton.width - leagueButton.width - lineSpacing * 1.5f )/ UI.scaleFactor  ),UIyAnchor.Top, UIxAnchor.Left );
		leagueButton.onTouchUpInside += ( button ) =>
		{
			onLeague();
		};

		//Tournament Button
		GGZoomButton tournamentButton = GGZoomButton.create(fonts,"tournament-button.png","tournament-button.png",0,0,buttonz);
		tournamentButton.pixelsFromTopLeft((int)((-arcadeButton.localPosition.y - arcadeButton.height * 0.5f) / UI.scaleFactor), (int)((Screen.width - arcadeButton.width - leagueButton.width - tournamentButton.width - lineSpacing * 2f )/ UI.scaleFactor),UIyAnchor.Top, UIxAnchor.Left );
		tournamentButton.onTouchUpInside += ( button ) =>
		{
			onTournament();
		};

		GGZoomButton[] buttons = { arcadeButton, leagueButton, tournamentButton };

		// The buttons share the width from the bar's right end to the screen edge, with a minimum
		// of 30 scaled units per button. Example: available 950, start 310 gives 640, and
		// separator = 640 / 3.3 ≈ 194. A 250-wide button then scales to about 0.78. Clamp01 never
		// enlarges a button.
		float available = Screen.width - lineSpacing;
		float start = (progressBackImage.localPosition.x + progressBackImage.width);
		//ensure that no matter how small screen is, buttons are still DELICIOUSLY tappable
		//how's DELICIOUSLY for an HIG guideline adjective?
		float availableForButtons = Mathf.Max(available - start, 30 * UI.scaleFactor * buttons.Length);
		//separators have same width as button
		float separator = availableForButtons / (buttons.Length * 1.1f);

		// Buttons are placed right to left: arcade first, then league, then tournament. Each step
		// moves left by 1.1 times the button's width, and each button is centred vertically on the
		// progress bar.
		for(int n = 0; n < buttons.Length; ++n) {
			GGZoomButton button = buttons[n];

			float desiredScale = Mathf.Clamp01(separator / button.width);
			button.localScale = new Vector3(desiredScale, desiredScale, 1f );
			
			button.pixelsFromTopLeft((int)((-progressBackImage.localPosition.y + (progressBackImage.height - button.height) * 0.5f) / UI.scaleFactor), (int)(available - button.width)/ UI.scaleFactor);
			available -= button.width * 1.1f;
		}

		//free coins facebook
		UIButton likeButton = UIZoomButton.create(fonts,"like-button.png","like-button.png",0,0);
		likeButton.pixelsFromTopLeft((int)(lineSpacing * 2f / UI.scaleFactor), (int)(lineSpacing * 2f / UI.scaleFactor));
		likeButton.onTouchUpInside += ( button ) =>
		{
			onLike();
		};

		likeReward = fonts.addSprite("free-coins.png", 0,0);

		likeReward.pixelsFromTopLeft((int)((- likeButton.localPosition.y - likeButton.height * 0.5f) / UI.scaleFactor), (int)((likeButton.localPosition.x - likeReward.width * 0.5f) / UI.scaleFactor));
		addChild(likeReward);

		// The free-coins label is hidden once the player's model records a like of the page.
		hideLikeReward(PlayerSettings.instance.Model.playerLikedFacebookPage);
		//end free coins facebook

		//Rate me button
		UIButton rateButton = UIZoomButton.create(sprites,"rate-button.png","rate-button.png",0,0);
		rateButton.positionFromBottomLeft(0.01f,0.01f,UIyAnchor.Bottom, UIxAnchor.Left );

		//Tutorial Hand
		tutorialHand = sprites.addSprite( "hand.png", 0, 0 );
		// The hand is positioned after the layout loop, so it follows the league button's final,
		// rescaled position. It starts hidden.
		tutorialHand.pixelsFromTopLeft ((int)((- leagueButton.position.y + leagueButton.height * 0.2f) / UI.scaleFactor), (int)((leagueButton.position.x + leagueButton.width * 0.2f)/ UI.scaleFactor), UIyAnchor.Top, UIxAnchor.Left);
		showTutorial(false);

			rateButton.onTouchUpInside += ( button ) =>
		{
			onRate();
		};

		// During the first call exclamationBadge is still null, so the league-badge kick inside it
		// does nothing. The second call finds the league badge and makes it visible.
		exclamationBadge = CreateExclamationBadgeOn(leagueButton);
		tournamentExclamationBadge = CreateExclamationBadgeOn(tournamentButton);

		//ad panel
		// The ad strip's height is capped at 0.8 of the league button's height. It runs from the
		// rate button's x to the right edge.
		float adPanelHeight = Mathf.Min(Screen.height + leagueButton.localPosition.y - leagueButton.height * 0.5f - 10 * UI.scaleFactor, leagueButton.height * 0.8f);
		Rect stackPanelRect;
		stackPanelRect = new Rect();
		stackPanelRect.yMax = Screen.height * 0.999f;
		stackPanelRect.yMin = stackPanelRect.yMax - adPanelHeight * 1;
		stackPanelRect.xMax = Screen.width * 0.999f;
		stackPanelRect.xMin = rateButton.localPosition.x;

		Singleton<AdPanel>.Instance.CreateAdPanel(adToolkit, this,stackPanelRect,3,1, 4);

		// Most of the sprites are added here, after every position that depends on them has been
		// computed.
		addChild(arcadeButton,leagueButton,rateButton,exclamationBadge, tournamentExclamationBadge, tutorialHand, progressBackImage, progressBar, likeButton, tournamentButton);
		addChild(scoreText, rankText);

		endUpdates();
	}

	/// <summary>
	/// The badge copies the button's scale and is placed near the button's top right, using its
	/// world position.
	/// </summary>
	UISprite CreateExclamationBadgeOn(UISprite button)
	{
		UISprite badge = sprites2.addSprite("exclamation-badge.png", 0, 0, 0);
		badge.localScale = button.localScale;
		badge.pixelsFromTopLeft ((int)((-button.position.y - (button.height * 0.5f + badge.height * 0.25f)) / UI.scaleFactor), (int)((button.position.x + (button.width * 0.5f - badge.width * 0.75f)) / UI.scaleFactor), UIyAnchor.Top, UIxAnchor.Left);

		//kick badge
		showLeagueExclamationBadge(true);

		return badge;
	}
}
