// Stand-in for the maker's phone services: network state, rate page and Facebook like page.
using System.Net.NetworkInformation;
using UnityEngine;

public class GGSupportMenu : BehaviourSingleton<GGSupportMenu> {
	// When set, used instead of the machine's network state (tests force offline with false).
	public static bool? networkConnectedOverride;

	public string lastOpened;

	public bool isNetworkConnected() {
		return networkConnectedOverride ?? NetworkInterface.GetIsNetworkAvailable();
	}

	public void showRateApp(string provider) {
		lastOpened = "rate app on " + provider;
		Debug.Log("GGSupportMenu: open " + lastOpened);
	}

	public void showFacebookLike() {
		lastOpened = "facebook like page";
		Debug.Log("GGSupportMenu: open " + lastOpened);
	}
}
