/*
 * Builds the league screen. The top band shows the next match, or the final rank once the league
 * is over, together with a play or restart button. Below it is a two-half ranking table of every
 * league member. Init must run before Update, because it stores the toolkits, creates both fonts,
 * builds the band and the table between beginUpdates and endUpdates, and creates a hidden OK
 * dialog for taps made while the next match is not yet active. When called, Update refreshes the
 * countdown text and fades the clock sprites that CreateMatchDisplay created. onEnter passes true
 * to the banner's hideBanner call and onExit passes false.
 */
using UnityEngine;
using System.Collections.Generic;
using ProtoModels;

public class LeagueLayer : LayerBase {
	private UIToolkit sprites;
	private UIToolkit sprites2;
	private UIToolkit fonts;

	/// <summary>
	/// Both fonts are shared by every text instance on this screen. Several methods change
	/// futura14's wrap width and wrap mode, and those settings persist, so each caller sets the
	/// mode it needs before adding text.
	/// </summary>
	private UIText futura19;
	private UIText futura14;

	/// <summary>
	/// These three are written by CreateMatchDisplay and read by Update to show or hide the
	/// countdown.
	/// </summary>
	private UISprite clockOnButton;
	private UISprite clockWithTime;
	private UITextInstance time;

	private DialogLayer dialogLayer;

	public LeagueLayer() {}

	public override void onEnter ()
	{
		base.onEnter ();
		Ads.instance.hideBanner(true);
	}

	public override void onExit ()
	{
		base.onExit ();
		Ads.instance.hideBanner(false);
	}

	public void Init( UIToolkit sprites, UIToolkit sprites2, UIToolkit fonts )
	{
		this.sprites = sprites;
		this.sprites2 = sprites2;
		this.fonts = fonts;

		futura19 = new UIText("futura-19", "futura-19.png");
		futura14 = new UIText("futura-14", "futura-14.png");

		// Everything built inside this begin/end pair is added with addChild. The dialog built
		// after endUpdates is never added to this layer.
		beginUpdates();

		CreateMatchDisplay();
		CreateLeagueList();

		float backButtonSpace = 10.0f;
		UIButton backButton = UIZoomButton.create( sprites2, "back-arrow.png", "back-arrow.png", 0, 0 );
		// The top offset places the button 10 px above the bottom edge. With Screen.height 640, a
		// button height of 60 and UI.scaleFactor 2, the offset is (640 - 60 - 10) / 2 = 285. Every
		// pixelsFromTopLeft call in this file divides screen pixels by UI.scaleFactor in the same
		// way.
		backButton.pixelsFromTopLeft( (int)((Screen.height - backButton.height - backButtonSpace) / UI.scaleFactor), (int)(backButtonSpace / UI.scaleFactor));
		backButton.onTouchUpInside += (btn) => {
			// onBack is invoked with no null check, so a handler must be subscribed before the
			// button can be tapped.
			onBack();
		};
		addChild(backButton);

		endUpdates();

		dialogLayer = new DialogLayer();
		dialogLayer.Init (fonts, sprites, futura19, DialogLayer.Style.Ok);
		dialogLayer.hidden = true;
	}

	public event OnClickAction onBack;

	void CreateMatchDisplay()
	{
		// The match band takes this fraction of the screen height. For example, 640 gives 217 px.
		// CreateLeagueList starts the table from the same fraction, so the band and the table stay
		// aligned.
		float yheight = Screen.height * 0.3390625f;
		float width = 315f * UI.scaleFactor;
		float x = Screen.width * 0.5f;

		LeagueController league = LeagueController.instance;

		UISprite leftMatch = sprites2.addSprite( "panel-center.png", 0, 0 );
		// Each panel copy is half of the scaled 315-unit width and starts at the horizontal
		// centre. It is centred vertically inside the band: (yheight - height) * 0.5.
		leftMatch.setSize(width * 0.5f, leftMatch.height);
		leftMatch.pixelsFromTopLeft( (int)((yheight - leftMatch.height) * 0.5f / UI.scaleFactor), (int)(x / UI.scaleFactor) );
		Color leftBackgroundColor = leftMatch.color;
		leftBackgroundColor.a = 0.25f;
		leftMatch.color = leftBackgroundColor;
		addChild(leftMatch);

		UISprite rightMatch = sprites2.addSprite( "panel-center.png", 0, 0 );
		rightMatch.setSize(-width * 0.5f, leftMatch.height);
		// Negating localPosition.y turns the left panel's local y back into a distance from the
		// top. This file uses that idiom throughout to stack one element relative to another.
		rightMatch.pixelsFromTopLeft( (int)(-leftMatch.localPosition.y / UI.scaleFactor), (int)(x / UI.scaleFactor) );
		rightMatch.color = leftBackgroundColor;
		addChild(rightMatch);

		//middle button

		string playButtonName = league.isLeagueOver() ? "restart-button.png" : "play-button.png";
		UIZoomButton middleButton = UIZoomButton.create( sprites2, playButtonName, playButtonName, 0, 0);
		// The button is centred vertically on the panel. Its centre sits one panel width to the
		// left of the left panel's x. Example: x 480, panel width 157.5 and button width 100 put
		// its left edge at 480 - 157.5 - 50 = 272.5.
		middleButton.pixelsFromTopLeft( (int)((-leftMatch.localPosition.y + leftMatch.height * 0.5f - middleButton.height * 0.5f ) / UI.scaleFactor), (int)((leftMatch.localPosition.x - leftMatch.width - middleButton.width * 0.5f) / UI.scaleFactor));
		addChild(middleButton);

		middleButton.onTouchUpInside += (button) => {
			// There are three outcomes. A finished league is reset and the menu scene is loaded.
			// An active next match is set up and started. Otherwise the dialog shows the wait
			// time.
			if(league.isLeagueOver())
			{
				league.ResetLeague();
				Application.LoadLevel("MenuScene");
			}
			else if(league.isNextMatchActive())
			{
				// The match settings go into the static MatchController.InitParameters before the
				// scene loads. The opponent is read before AdvanceToNextRound runs, and the
				// opponent's stored int difficulty is cast to the PlayerInventory.Item enum.
				MatchController.MatchParameters matchParameters = MatchController.MatchParameters.CreateDefault();
				LeagueMemberDAO humanMember = league.HumanPlayer();
				LeagueMemberDAO opponentMember = league.NextOpponent();
				matchParameters.difficulty = (PlayerInventory.Item)opponentMember.difficulty;
				matchParameters.player1Flag = humanMember.flag;
				matchParameters.player2Flag = opponentMember.flag;
				matchParameters.gameMode = MatchController.GameMode.GameModeLeague;
			
				MatchController.InitParameters = matchParameters;
				league.AdvanceToNextRound();

				Analytics.instance.LeagueGameStart(league);
				Application.LoadLevel("MatchScene");
			}
			else
			{
				// formatTimeSpanHuman produces, for 1 h 5 min 3 s, the text "1 hours 5 minutes and
				// 3 seconds".
				dialogLayer.ShowOkWithText("Next Match will be active in " + formatTimeSpanHuman(league.TimeTillNextMatchActive()) + "! (Arcade mode is always active)");
			}
		};

		// The vs sprite, the countdown and the stats line are all centred on this x, a quarter of
		// a button width right of the screen centre.
		float rightMatchMargin = x + middleButton.width * 0.25f;
		//***right match contents
		LeagueMemberDAO humanMemberDAO = league.HumanPlayer();
		// time, clockOnButton and clockWithTime are only created in this branch. Update
		// dereferences them only while the league is in progress and not over.
		if(!league.isLeagueOver())
		{
			UISprite vsString = sprites.addSprite( "vs-string.png", 0, 0 );
			vsString.pixelsFromTopLeft( (int)((-leftMatch.localPosition.y + (leftMatch.height - vsString.height) * 0.5f) / UI.scaleFactor), (int)((rightMatchMargin - vsString.width * 0.5f ) / UI.scaleFactor) );
			addChild(vsString);

			// The panel width minus the button's overlap and the vs sprite is the space for both
			// names. Each name is centred 0.7 of that space to one side of rightMatchMargin.
			float availableSpace = leftMatch.width - middleButton.width * 0.25f - vsString.width;

			CreateFlagAndName(humanMemberDAO.flag, humanMemberDAO.name, -leftMatch.localPosition.y + leftMatch.height * 0.5f, rightMatchMargin - availableSpace * 0.7f, availableSpace);

			LeagueMemberDAO opponentMemberDAO = league.NextOpponent();
			CreateFlagAndName(opponentMemberDAO.flag, opponentMemberDAO.name, -leftMatch.localPosition.y + leftMatch.height * 0.5f, rightMatchMargin + availableSpace * 0.7f, availableSpace);

			clockOnButton = sprites.addSprite( "clock-icon.png", 0, 0 );

			// This places the icon near the lower right of the middle button.
			clockOnButton.pixelsFromTopLeft( (int)((-middleButton.localPosition.y - middleButton.height * 0.3f - clockOnButton.height * 0.25f) / UI.scaleFactor), (int)((middleButton.localPosition.x + middleButton.width * 0.3 - clockOnButton.width * 0.5f) / UI.scaleFactor));
			addChild(clockOnButton);

			Color fadedColor = clockOnButton.color;
			// All three clock items start fully transparent. Update decides their alpha on the
			// next call.
			fadedColor.a = 0f;
			clockOnButton.color = fadedColor;
			
			futura14.wrapMode = UITextLineWrapMode.None;
			// The time text is centred under the vs sprite using the width of this initial
			// eight-character string. The clock icon is then placed just left of it.
			time = futura14.addTextInstance("00:00:00", 0f, 0f);

			time.pixelsFromTopLeft( (int)((-vsString.localPosition.y + vsString.height + (clockOnButton.height - time.height) * 0.5f) / UI.scaleFactor), (int)((vsString.localPosition.x + (vsString.width - time.width) * 0.5f) / UI.scaleFactor));
			addChild(time);
			time.color = fadedColor;

			clockWithTime = sprites.addSprite( "clock-icon.png", 0, 0 );
			clockWithTime.pixelsFromTopLeft( (int)((-vsString.localPosition.y + vsString.height) / UI.scaleFactor), (int)((time.localPosition.x - clockWithTime.width) / UI.scaleFactor));
			addChild(clockWithTime);
			clockWithTime.color = fadedColor;
		}
		else
		{
			// With no vs sprite in this branch, the space excludes it. The human's name gets only
			// 0.4 of the space so the rank text fits to its right.
			float availableSpace = leftMatch.width - middleButton.width * 0.25f;

			float y = -leftMatch.localPosition.y + leftMatch.height * 0.5f;
			float rightMarginHuman = rightMatchMargin - availableSpace * 0.7f;
			CreateFlagAndName(humanMemberDAO.flag, humanMemberDAO.name, y, rightMarginHuman, availableSpace * 0.4f);

			// One is added to RankForMember for display, so a returned 0 reads "Rank: 1 place".
			UITextInstance rankText = futura19.addTextInstance("Rank: " + (league.RankForMember(humanMemberDAO)+1) + " place" , 0f, 0f);
			rankText.pixelsFromTopLeft( (int)((y - rankText.height * 0.5f) / UI.scaleFactor), (int)((rightMarginHuman + availableSpace * 0.3f) / UI.scaleFactor));
			addChild(rankText);
		}

		//text to the right - either "League complete" or "Matches Remaining: X"
		futura14.wrapMode = UITextLineWrapMode.None;
		string rightStatsString = "League complete";
		if(!league.isLeagueOver()) {
			rightStatsString = "Matches Remaining: " + league.MatchesRemaining();
		}
		UITextInstance rightStatsTextInstance = futura14.addTextInstance(rightStatsString, 0f, 0f);
		// The stats line sits directly under the panel, centred on rightMatchMargin.
		rightStatsTextInstance.pixelsFromTopLeft((int)((-leftMatch.localPosition.y + leftMatch.height) / UI.scaleFactor), (int)((rightMatchMargin - rightStatsTextInstance.width * 0.5f) / UI.scaleFactor));
		addChild(rightStatsTextInstance);
	}

	/// <summary>
	/// Pads single digits to two characters: 7 gives "07", 12 gives "12".
	/// </summary>
	string formatTime(int time)
	{
		if(time < 10) {
			return "0" + time;
		}
		return time.ToString();
	}

	/// <summary>
	/// Hours appear only when the span is at least an hour. For example, 1 h 2 min 5 s gives
	/// "01:02:05" and 45 s gives "00:45". Only the Hours component is used, so whole days are not
	/// shown.
	/// </summary>
	string formatTimeSpan(System.TimeSpan span)
	{
		string timeString = string.Empty;
		if(span.TotalHours >= 1)
		{
			timeString += formatTime(span.Hours) + ":";
		}
		timeString += formatTime(span.Minutes) + ":" + formatTime(span.Seconds);
		return timeString;
	}

	/// <summary>
	/// Each part is added only when it is non-zero, and "and" is added only before seconds that
	/// follow another part. So 2 h 0 min 0 s gives "2 hours " with a trailing space, 5 min 0 s
	/// gives "5 minutes ", and a zero span gives an empty string.
	/// </summary>
	string formatTimeSpanHuman(System.TimeSpan span)
	{
		string timeString = string.Empty;
		if(span.TotalHours >= 1)
		{
			timeString += span.Hours + " hours ";
		}
		if(span.Minutes > 0)
		{
			timeString += span.Minutes + " minutes ";
		}
		if(span.Seconds > 0)
		{
			if(timeString != string.Empty) {
				timeString += "and ";
			}
			timeString += span.Seconds + " seconds";
		}
		return timeString;
	}

	public void Update()
	{
		LeagueController league = LeagueController.instance;
		// This early return is what keeps the clock fields from being touched when
		// CreateMatchDisplay did not create them.
		if(!league.isLeagueInProgress() || league.isLeagueOver())
		{
			return;
		}
		Color activeColor = Color.white;
		Color disabledColor = Color.white;
		disabledColor.a = 0.5f;
		Color hiddenColor = Color.white;
		hiddenColor.a = 0.0f;
		Color newColor = activeColor,
			  clockColor = disabledColor;

		// When the next match is active, everything is fully transparent. While waiting, the
		// countdown text and the clock beside it are white, and the clock on the button is at half
		// alpha.
		if(league.isNextMatchActive()) {
			clockColor = newColor = hiddenColor;
		} else {
			System.TimeSpan timeToWait = league.TimeTillNextMatchActive();
			time.text = formatTimeSpan(timeToWait);
		}

		// Colours are written only when they differ, so repeated calls with no state change leave
		// the sprites alone.
		if(time.color != newColor) {
			time.color = newColor;
		}

		if(clockOnButton.color != clockColor) {
			clockOnButton.color = clockColor;
		}

		if(clockWithTime.color != newColor) {
			clockWithTime.color = newColor;
		}
	}

	/// <summary>
	/// Draws a half-scale flag centred on x, with its top 0.85 of its height above y. Below the
	/// flag it places a name that wraps within width, separated by a 5-unit border and centred on
	/// x. The wrap settings it sets on futura14 stay in effect after it returns.
	/// </summary>
	private void CreateFlagAndName(int flagNum, string nameString, float y, float x, float width)
	{
		UISprite flag = sprites.addSprite( GameConstants.Instance.FlagsFilenames[flagNum], 0, 0 );
		Vector3 smallerScale = flag.scale;
		smallerScale.x = smallerScale.y = 0.5f;
		flag.scale = smallerScale;
		flag.pixelsFromTopLeft( (int)((y - flag.height * 0.85f) / UI.scaleFactor), (int)((x - flag.width * 0.5f) / UI.scaleFactor) );
		addChild(flag);

		float verticalBorder = 5.0f;

		futura14.lineWrapWidth = width;
		futura14.wrapMode = UITextLineWrapMode.MinimumLength;
		futura14.verticalAlignMode = UITextVerticalAlignMode.Top;
		UITextInstance nameText = futura14.addTextInstance(nameString, 0f, 0f);
		nameText.pixelsFromTopLeft( (int)((-flag.localPosition.y + flag.height - nameText.height * 0.15f + verticalBorder )/ UI.scaleFactor), (int)((x - nameText.width * 0.5f) / UI.scaleFactor));

		addChild(nameText);
	}

	private void CreateLeagueList()
	{
		//1) compute the sorted player list (with me highlighted)
		//2) populate array of text
		//4) if aiDifficulty > 0, add an image below the text

		LeagueController league = LeagueController.instance;

		// An empty list draws nothing, because the loop body never runs.
		List<LeagueMemberDAO> orderedList = league.CreateListSortedByRank();

		int itemsPerRow = 2,
			itemsPerColumn = orderedList.Count / itemsPerRow;
		float textBorder = 5.0f;
		// halfWidth is in screen pixels, while the column widths are in unscaled units, hence the
		// divisions by UI.scaleFactor below.
		float halfWidth = Screen.width * 0.5f - 2 * textBorder;
		float lineHeight = 33.0f;
		float y = Screen.height * 0.3390625f / UI.scaleFactor  + lineHeight;
		float iteratorY = y;
		float x;
		float textColumn = 15f;
		float flagColumnWidth = 45f;
		float arrowColumnWidth = 25f;
		// After the rank, flag and arrow columns, the remaining width is split 55/25/20 between
		// the name, wins and points.
		float textWidth = (halfWidth / UI.scaleFactor - textColumn - flagColumnWidth - arrowColumnWidth) * 0.55f;
		float columnWidth = (halfWidth / UI.scaleFactor - textColumn - flagColumnWidth - arrowColumnWidth) * 0.25f;
		float pointsWidth = (halfWidth / UI.scaleFactor - textColumn - flagColumnWidth - arrowColumnWidth) * 0.2f;

		futura14.lineWrapWidth = textWidth;
		futura14.wrapMode = UITextLineWrapMode.MinimumLength;
		
		for(int n = 0; n != orderedList.Count; ++n)
		{
			int row = n / itemsPerColumn;
			int column = n % itemsPerColumn;

			iteratorY = y +  column * lineHeight;
			x = (row * halfWidth + (row + 1) * textBorder) / UI.scaleFactor;

			// The "Wins" and "Points" headers are added once per half, just above its first line.
			if(column == 0) {
				//top positions for text
				UITextInstance winsText = futura14.addTextInstance("Wins", 0f, 0f);
				winsText.pixelsFromTopLeft((int)(iteratorY - winsText.height / UI.scaleFactor) , (int)(x + textColumn + flagColumnWidth + arrowColumnWidth + textWidth));
				addChild(winsText);

				UITextInstance pointsText = futura14.addTextInstance("Points", 0f, 0f);
				pointsText.pixelsFromTopLeft((int)(iteratorY - pointsText.height / UI.scaleFactor) , (int)(x + textColumn + flagColumnWidth + textWidth + arrowColumnWidth + columnWidth));
				addChild(pointsText);
			}

			LeagueMemberDAO member = orderedList[n];

			UISprite separatorLine = sprites.addSprite("separator-line.png", 0,0);
			separatorLine.setSize(halfWidth, separatorLine.height);
			separatorLine.pixelsFromTopLeft( (int)iteratorY  , (int)x );
			addChild(separatorLine);

			// The list is already sorted by rank, so the position n + 1 is the displayed place.
			UITextInstance rankString = futura14.addTextInstance(""+(n+1)+".", 0f, 0f);
			rankString.pixelsFromTopLeft( (int)(iteratorY + lineHeight * 0.5f - rankString.height * 0.5f / UI.scaleFactor), (int)(x));
			addChild(rankString);

			UISprite flag = sprites.addSprite( GameConstants.Instance.FlagsFilenames[member.flag], 0, 0 );
			Vector3 smallerScale =flag.scale;
			smallerScale.x = smallerScale.y = 0.5f;
			flag.scale = smallerScale;
			flag.pixelsFromTopLeft( (int)(iteratorY + lineHeight * 0.5f - flag.height * 0.5f / UI.scaleFactor), (int)(x + textColumn) );
			addChild(flag);

			// AI members show their own difficulty as stars. The human row shows the player's rank
			// from PlayerSettings.
			int difficulty = 0;
			if(!member.isHuman)
			{
				difficulty = member.difficulty;
			}
			else
			{
				difficulty = PlayerSettings.instance.Rank();
			}

			// The stars run along the bottom edge of the flag, starting at its right side.
			float starBaseline = -flag.localPosition.y + flag.height;
			float starHorizStart = flag.localPosition.x + flag.width;

			for(int starIndex = 0; starIndex != difficulty; starIndex++) {
				UISprite starSprite = sprites.addSprite("small-star.png",0,0);
				starSprite.pixelsFromTopLeft( (int)((starBaseline - starSprite.height ) / UI.scaleFactor), (int)((starHorizStart + starIndex * starSprite.width)/ UI.scaleFactor) );
				addChild(starSprite);
			}

			UITextInstance nameText = futura14.addTextInstance(member.name, 0f, 0f);
			nameText.pixelsFromTopLeft( (int)(iteratorY + lineHeight * 0.5f - nameText.height * 0.5f / UI.scaleFactor), (int)(x + textColumn + flagColumnWidth));
			addChild(nameText);

			//present rank
			int currentRank = league.RankForMember(member);
			//previous Rank
			int previousRank = member.prevRank;
			string rankImageFile = null;
			// A higher rank number is a worse place. So a previous rank below the current one gets
			// a down arrow, the reverse gets an up arrow, and an unchanged rank gets no arrow.
			if(previousRank < currentRank) {
				rankImageFile = "down-arrow.png";
			} else if(previousRank > currentRank) {
				rankImageFile = "up-arrow.png";
			}

			if(rankImageFile != null) {
				UISprite rankSprite = sprites.addSprite(rankImageFile, 0, 0);
				rankSprite.pixelsFromTopLeft( (int)(iteratorY + lineHeight * 0.5f - rankSprite.height * 0.5f / UI.scaleFactor), (int)((x + textColumn + flagColumnWidth + textWidth)));
				addChild(rankSprite);
			}
			//won matches
			UITextInstance winCountString = futura14.addTextInstance(""+member.wins, 0f, 0f);
			winCountString.pixelsFromTopLeft( (int)(iteratorY + lineHeight * 0.5f - winCountString.height * 0.5f / UI.scaleFactor), (int)((x + textColumn + flagColumnWidth + arrowColumnWidth + textWidth)));
			addChild(winCountString);
			//score count
			UITextInstance pointsString = futura14.addTextInstance(""+member.points, 0f, 0f);
			pointsString.pixelsFromTopLeft( (int)(iteratorY + lineHeight * 0.5f - pointsString.height * 0.5f / UI.scaleFactor), (int)((x + textColumn + flagColumnWidth + textWidth + arrowColumnWidth + columnWidth)));
			addChild(pointsString);
		}
	}
}
