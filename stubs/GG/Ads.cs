// Stand-in for the banner ad service: logs the calls.
using UnityEngine;

public class Ads : BehaviourSingleton<Ads> {
	public void createBanner() {
		Debug.Log("Ads: createBanner");
	}

	public void hideBanner(bool hide) {
		Debug.Log("Ads: hideBanner " + hide);
	}
}
