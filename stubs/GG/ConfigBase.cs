// Stand-in for the maker's shared library: the app's remote configuration, here plain fixed settings.
public class ConfigBase : BehaviourSingleton<ConfigBase> {
	public string rateProvider = "google";
	public bool isPromotedUser = false;
	public string promotionMessage = "";
}
