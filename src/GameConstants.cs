/// <summary>
/// Holds twenty flag file names and twenty country names as parallel arrays, so index i in one
/// matches index i in the other.
/// </summary>
public class GameConstants : Singleton<GameConstants> {
	/// <summary>
	/// A member's flag index picks both its file here and its name in CountryNames, as league and
	/// tournament creation do.
	/// </summary>
	public string[] FlagsFilenames = {
		"flag-france.png", "flag-spain.png", "flag-usa.png", "flag-uk.png", "flag-germany.png",
		"flag-italy.png", "flag-switzerland.png", "flag-serbia.png", "flag-argentina.png", "flag-australia.png",
		"flag-brazil.png", "flag-canada.png", "flag-croatia.png", "flag-czech-republic.png", "flag-japan.png",
		"flag-russia.png", "flag-sweden.png", "flag-netherlands.png", "flag-slovenia.png", "flag-india.png"
	};

	public string[] CountryNames = {
		"France", "Spain", "USA", "UK", "Germany",
		"Italy", "Switzerland", "Serbia", "Argentina", "Australia",
		"Brazil", "Canada", "Croatia", "Czech Republic", "Japan",
		"Russia", "Sweden", "Netherlands", "Slovenia", "India"
	};
}
