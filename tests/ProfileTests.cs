using UnityEngine;
using Xunit;

public class ProfileTests
{
	[Theory]
	[InlineData(0, 0, 0f, "Ball Boy")]
	[InlineData(199, 0, 0.995f, "Ball Boy")]
	[InlineData(200, 1, 0f, "Rookie")]
	[InlineData(350, 1, 0.5f, "Rookie")]
	[InlineData(500, 2, 0f, "Club Player")]
	[InlineData(1000, 3, 0f, "Challenger")]
	[InlineData(3000, 4, 0.5f, "Pro")]
	[InlineData(4000, 5, 0f, "Champion")]
	[InlineData(8000, 6, 1f, "Legend")]
	[InlineData(20000, 6, 1f, "Legend")]
	public void RankFollowsScoreThresholds(int score, int rank, float progress, string name)
	{
		Play.Fresh();
		var settings = PlayerSettings.instance;
		settings.Model.score = score;
		Assert.Equal(rank, settings.Rank());
		Assert.Equal(progress, settings.RankProgress(), 3);
		Assert.Equal(rank == 6, settings.isMaxRankReached());
		Assert.Equal(name, settings.NameForRank(settings.Rank()));
	}

	[Theory]
	[InlineData(0, 0, false)]
	[InlineData(5, 0, true)]
	[InlineData(6, 0, false)]
	[InlineData(2, 3, true)]
	[InlineData(0, 10, true)]
	public void RateIsAskedAfterEveryFifthGame(int league, int arcade, bool asks)
	{
		Play.Fresh();
		var model = PlayerSettings.instance.Model;
		model.leagueGamesPlayed = league;
		model.arcadeGamesPlayed = arcade;
		Assert.Equal(asks, PlayerSettings.instance.CanAskForRateAppOnStart());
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
		Assert.True(dialog.hidden);
		Assert.False(Play.Shows("Done"));
	}
}
