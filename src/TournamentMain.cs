/*
 * Runs the tournament screen, with Awake making sure a tournament exists before Start builds the
 * UI. Start finds the sprite and font toolkits by GameObject name, draws a scaled background, and
 * wires a hidden yes/no dialog and the tournament layer's back event. GoBack, also called on
 * Escape, loads the menu at once if the tournament is complete and otherwise shows the dialog.
 */
using UnityEngine;

public class TournamentMain : MonoBehaviour {

	UIToolkit sprites, sprites2;
	UIToolkit fonts;
	UIText futura14,futura19;

	MatchController.MatchParameters parameters;

	TournamentLayer tournamentLayer;

	void Awake() {
		
		var tournament = TournamentController.instance;
		
		if(!tournament.IsTournamentCreated()) {
			tournament.CreateTournament(0,0);
		}
	}


	DialogLayer dialog;

	void Start () {

		sprites = GameObject.Find("UIToolkit-Sprites").GetComponent<UIToolkit>();
		sprites2 = GameObject.Find("UIToolkit-Sprites2").GetComponent<UIToolkit>();
		fonts = GameObject.Find("UIToolkit-Fonts").GetComponent<UIToolkit>();

		futura14 = new UIText(fonts,"futura-14","futura-14.png");
		futura19 = new UIText(fonts,"futura-19","futura-19.png");

		parameters = new MatchController.MatchParameters();
		dialog = new DialogLayer();
		dialog.Init(fonts,sprites,null,DialogLayer.Style.YesNo);
		dialog.SetText("Forfit Tournament and go back?");
		dialog.hidden = true;

		UISprite bg = sprites2.addSprite("menu-background.png",0,0,10);
		Vector3 scale = bg.scale;
		// Each axis is clamped to at least 1, so the background is only enlarged; for example, a
		// 2048-wide screen over a 1024-wide image gives a scale of 2.
		scale.x = Mathf.Max(Screen.width/bg.width,1);
		scale.y = Mathf.Max(Screen.height/bg.height,1);
		bg.scale = scale;

		dialog.onDialogDone += delegate(bool success) {
			// The dialog hides on either answer, and only yes leaves the scene.
			dialog.hidden = true;
			if(success) {

				Application.LoadLevel("MenuScene");
			}
		};
		
		tournamentLayer = new TournamentLayer();
		tournamentLayer.Init(sprites,sprites2,fonts,futura14,futura19);
		tournamentLayer.onBack += delegate {

			GoBack();
		};

		Ads.instance.hideBanner(true);
	}

	void GoBack() {
		if(TournamentController.instance.isTournamentComplete()) {
			Application.LoadLevel("MenuScene");
		}
		else {
			dialog.hidden = false;
		}
	}

	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			GoBack();
		}
	}
}
