// Stand-in for the maker's shared library: the app's remote configuration, here plain settings; the promotion message comes from the PROMOTION_MESSAGE environment variable.
public class ConfigBase : BehaviourSingleton<ConfigBase> {
	public string rateProvider = "google";
	public bool isPromotedUser = System.Environment.GetEnvironmentVariable("PROMOTION_MESSAGE") != null;
	public string promotionMessage = System.Environment.GetEnvironmentVariable("PROMOTION_MESSAGE") ?? "";
}
