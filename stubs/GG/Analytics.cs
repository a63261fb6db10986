// Stand-in for the analytics service: logs each report with its values.
using UnityEngine;

public class Analytics : BehaviourSingleton<Analytics> {
	public void ReportScreen(string screen) {
		Debug.Log("Analytics: ReportScreen " + screen);
	}

	public void ReportMatchStart(string gameMode) {
		Debug.Log("Analytics: ReportMatchStart " + gameMode);
	}

	public void LeagueGameStart(LeagueController league) {
		Debug.Log("Analytics: LeagueGameStart matches remaining " + league.MatchesRemaining());
	}

	public void ReportLeagueFinish(int rank, LeagueController league) {
		Debug.Log("Analytics: ReportLeagueFinish rank " + rank + " matches remaining " + league.MatchesRemaining());
	}

	public void PlayerReachedNewRank() {
		Debug.Log("Analytics: PlayerReachedNewRank");
	}

	public void OnRateDialogClosed(bool rated) {
		Debug.Log("Analytics: OnRateDialogClosed " + rated);
	}
}
