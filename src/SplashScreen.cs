/*
 * Splash screen that waits for an ad bundle refresh before opening the menu scene. Offline it
 * leaves at once. Otherwise it shows a logo and a loading label, then leaves when the bundle
 * finishes or after maxRequestDuration seconds, whichever comes first.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour, AdBundle.AdBundleLoadingListener {
    public UIToolkit sprites;

    protected WWW request;
    private float requestDuration;
    private bool exiting;

    public float maxRequestDuration = 4f;

    private UIProgressBar progress;

    /// <summary>
    /// The bundle loader reports its WWW request and its completion through this listener;
    /// completion goes straight to the menu.
    /// </summary>
    void AdBundle.AdBundleLoadingListener.OnBundleLoadingComplete() {
        LoadMain();
    }

    void AdBundle.AdBundleLoadingListener.OnRequestStarted(WWW request) {
        this.request = request;
    }

    // Use this for initialization
    void Start() {
        if (!GGSupportMenu.instance.isNetworkConnected())
        {
            LoadMain();
            return;
        }
        UISprite logo = sprites.addSprite("oblador.png", 0, 0);
        Vector2 size = new Vector2(Screen.width * 0.8f, Screen.height * 0.75f);
        // Fits the logo in 80% by 75% of the screen without enlarging it. For example, on a
        // 1000x800 screen a 1200x400 logo gets min(1, 0.67, 1.5) = 0.67.
        float scale = Mathf.Min (1, size.x / logo.width, size.y / logo.height);
		logo.localScale = new Vector3 (scale, scale, 1);
        logo.pixelsFromCenter(0, 0);

        float logoBottom = Screen.height - (-logo.localPosition.y + logo.height * 0.5f);

        var text = new UIText("futura-19", "futura-19.png");
        var label = text.addTextInstance("Loading...", 0, 0);
        label.pixelsFromTopLeft((int)((Screen.height - (logoBottom - label.height) * 0.5f)/ UI.scaleFactor), (int)((Screen.width - label.width) * 0.5f / UI.scaleFactor));
        BehaviourSingleton<AdBundle>.instance.TryToRefreshBundle(false, this);
    }

    void LoadMain() {
        // exiting prevents a second LoadLevel when completion and the timeout both fire.
        if (exiting) {
            return;
        }
        exiting = true;
        Application.LoadLevel ("MenuScene");
    }

    // Update is called once per frame
    void Update() {
        if (exiting) {
            return;
        }
        if (request != null && progress != null) {
            progress.value = Mathf.Max(requestDuration / maxRequestDuration, request.progress);
        }
        // Time counts from the first Update, so with the default of 4 the menu loads after about
        // four seconds even if the bundle never finishes.
        requestDuration += Time.deltaTime;
        if (requestDuration > maxRequestDuration) {
            LoadMain();
        }
    }
}
