using UnityEngine;
using System.Collections.Generic;
using ProtoModels;

/// <summary>
/// The bracket: one column per round with the flag and name of each member in it, a status line
/// above, the back arrow and, while the tournament goes on, the play button.
/// </summary>
public class TournamentLayer : LayerBase {
	private static readonly string[] roundNames = { "Quarter-final", "Semi-final", "Final" };

	public event OnClickAction onBack;

	public void Init(UIToolkit sprites, UIToolkit sprites2, UIToolkit fonts, UIText futura14, UIText futura19)
	{
		TournamentController tournament = TournamentController.instance;
		float padding = 10.0f;

		beginUpdates();

		UITextInstance status = futura19.addTextInstance(StatusText(tournament), 0f, 0f);
		status.pixelsFromTopLeft((int)(padding / UI.scaleFactor), (int)((Screen.width - status.width) * 0.5f / UI.scaleFactor));
		addChild(status);

		// Members are spread evenly down the band between the status line and the buttons, so
		// each winner sits level with the pair it came from.
		float top = status.height + 2 * padding;
		float bandHeight = Screen.height * 0.8f - top;
		float columnWidth = Screen.width / (TournamentController.Rounds + 1f);
		for(int round = 0; round <= tournament.CurrentRound(); round++) {
			List<TournamentMemberDAO> members = tournament.MembersInRound(round);
			float x = round * columnWidth + padding;
			for(int i = 0; i < members.Count; i++) {
				float y = top + bandHeight * (i + 0.5f) / members.Count;

				UISprite flag = sprites.addSprite(GameConstants.Instance.FlagsFilenames[members[i].flag], 0, 0);
				Vector3 smallerScale = flag.scale;
				smallerScale.x = smallerScale.y = 0.5f;
				flag.scale = smallerScale;
				flag.pixelsFromTopLeft((int)((y - flag.height * 0.5f) / UI.scaleFactor), (int)(x / UI.scaleFactor));
				addChild(flag);

				UITextInstance nameText = futura14.addTextInstance(members[i].name, 0f, 0f);
				nameText.pixelsFromTopLeft((int)((y - nameText.height * 0.5f) / UI.scaleFactor), (int)((x + flag.width + padding) / UI.scaleFactor));
				addChild(nameText);
			}
		}

		UIZoomButton backArrow = UIZoomButton.create(sprites2, "back-arrow.png", "back-arrow.png", 0, 0);
		backArrow.pixelsFromTopLeft((int)((Screen.height - backArrow.height - padding) / UI.scaleFactor), (int)(padding / UI.scaleFactor));
		backArrow.onTouchUpInside += (button) => {
			onBack();
		};
		addChild(backArrow);

		if(!tournament.isTournamentComplete()) {
			UIZoomButton playButton = UIZoomButton.create(sprites2, "play-button.png", "play-button.png", 0, 0);
			playButton.pixelsFromTopLeft((int)((Screen.height - playButton.height - padding) / UI.scaleFactor), (int)((Screen.width - playButton.width) * 0.5f / UI.scaleFactor));
			playButton.onTouchUpInside += (button) => {
				TournamentMemberDAO opponent = tournament.NextOpponent();
				MatchController.MatchParameters parameters = MatchController.MatchParameters.CreateDefault();
				parameters.gameMode = MatchController.GameMode.GameModeTournament;
				parameters.player1Flag = tournament.HumanPlayer().flag;
				parameters.player2Flag = opponent.flag;
				parameters.difficulty = (PlayerInventory.Item)opponent.difficulty;
				MatchController.InitParameters = parameters;
				Application.LoadLevel("MatchScene");
			};
			addChild(playButton);
		}

		endUpdates();
	}

	/// <summary>
	/// "Quarter-final: you vs Spain", "Champion!" or "Eliminated in the semi-final".
	/// </summary>
	private string StatusText(TournamentController tournament)
	{
		int reached = tournament.HumanPlayer().reached;
		if(reached == TournamentController.Rounds) {
			return "Champion!";
		}
		if(tournament.isTournamentComplete()) {
			return "Eliminated in the " + roundNames[reached].ToLower();
		}
		return roundNames[reached] + ": you vs " + tournament.NextOpponent().name;
	}
}
