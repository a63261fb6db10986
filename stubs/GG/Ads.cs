// Stand-in for the banner ad service: logs the calls and keeps the banner state.
using UnityEngine;

public class Ads : BehaviourSingleton<Ads> {
	public bool bannerCreated;
	public bool bannerHidden;

	public void createBanner() {
		bannerCreated = true;
		Debug.Log("Ads: createBanner");
	}

	public void hideBanner(bool hide) {
		bannerHidden = hide;
		Debug.Log("Ads: hideBanner " + hide);
	}
}
