/*
 * Tests PlayerSettings rank arithmetic and DialogLayer behaviour. The Dialog helper builds a fresh
 * DialogLayer in the Ok style on MenuScene's font and sprite UIToolkit objects, and each test then
 * drives it with taps and checks buttons, text and the done callback.
 */
using UnityEngine;
using Xunit;

public class ProfileTests
{
	[Theory]
	[InlineData(199, 0, 0.995f, "Ball Boy")]
	[InlineData(200, 1, 0f, "Rookie")]
	[InlineData(8000, 6, 1f, "Legend")]
	public void RankFollowsScoreThresholds(int score, int rank, float progress, string name)
	{
		// A score of 199 is rank 0 at 0.995 progress, which is 199/200 of the way to 200. At 200
		// rank 1 starts at progress 0, and 8000 gives the top rank, 6, with progress 1.
		Play.Fresh();
		var settings = PlayerSettings.instance;
		settings.Model.score = score;
		Assert.Equal(rank, settings.Rank());
		Assert.Equal(progress, settings.RankProgress(), 3);
		// Of these cases, only rank 6 counts as the max rank.
		Assert.Equal(rank == 6, settings.isMaxRankReached());
		Assert.Equal(name, settings.NameForRank(settings.Rank()));
	}

	static DialogLayer Dialog()
	{
		Play.Fresh();
		Play.Load("MenuScene");
		var dialog = new DialogLayer();
		dialog.Init(GameObject.Find("UIToolkit-Fonts").GetComponent<UIToolkit>(), GameObject.Find("UIToolkit-Sprites").GetComponent<UIToolkit>(), null, DialogLayer.Style.Ok);
		return dialog;
	}

	[Fact]
	public void ReshowingTheDialogReappliesItsStyle()
	{
		var dialog = Dialog();
		dialog.ShowYesNoWithText("Sure?");
		Assert.True(Play.Shows("text \"Sure?\""));
		Assert.NotNull(Host.FindButton("cancel-button.png"));
		dialog.ShowOkWithText("Done");
		Assert.Null(Host.FindButton("cancel-button.png"));
		// Hiding and reshowing must keep the Ok style from ShowOkWithText, so the cancel button
		// does not return.
		dialog.hidden = true;
		dialog.hidden = false;
		Assert.Null(Host.FindButton("cancel-button.png"));
		Assert.True(Play.Shows("text \"Done\""));
	}

	[Theory]
	[InlineData(DialogLayer.Style.YesNo, true)]
	[InlineData(DialogLayer.Style.Ok, false)]
	public void OkButtonAnswersByStyle(DialogLayer.Style style, bool answer)
	{
		var dialog = Dialog();
		bool? done = null;
		dialog.onDialogDone += success => done = success;
		// Tapping ok reports true in the YesNo style and false in the Ok style.
		dialog.SetStyle(style);
		dialog.hidden = false;
		Play.Run("tap ok-button.png");
		Assert.Equal(answer, done);
	}

	[Fact]
	public void OkWithoutListenerClosesTheDialog()
	{
		var dialog = Dialog();
		dialog.ShowOkWithText("Done");
		Play.Run("tap ok-button.png");
		// With no onDialogDone listener, ok still hides the dialog and its text.
		Assert.True(dialog.hidden);
		Assert.False(Play.Shows("Done"));
	}
}
