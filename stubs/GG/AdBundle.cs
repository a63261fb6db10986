// Stand-in for the in-app ad bundle download: a stand-in WWW request whose completion is reported to the listener.
using UnityEngine;

public class AdBundle : MonoBehaviour {
	public interface AdBundleLoadingListener {
		void OnRequestStarted(WWW request);
		void OnBundleLoadingComplete();
	}

	public string url = "http://ads.example.com/bundle";
	WWW request;
	AdBundleLoadingListener listener;

	public void TryToRefreshBundle(bool force, AdBundleLoadingListener listener) {
		Debug.Log("AdBundle: refresh from " + url + " force " + force);
		this.listener = listener;
		request = new WWW(url);
		listener.OnRequestStarted(request);
	}

	void Update() {
		if (request != null && request.isDone) {
			request = null;
			Debug.Log("AdBundle: loading complete");
			listener.OnBundleLoadingComplete();
		}
	}
}
