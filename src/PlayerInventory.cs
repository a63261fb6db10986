/// <summary>
/// Tracks tournament ownership, prices and names by tournament number 0 to 2, with ownership stored
/// in PlayerSettings' saved model. Item numbers the difficulty levels 1 to 3.
/// </summary>
public class PlayerInventory : BehaviourSingleton<PlayerInventory> {
	public enum Item {
		EasyModeItem = 1,
		MediumModeItem = 2,
		HardModeItem = 3
	}

	/// <summary>
	/// A price of 0 counts as owned without buying, so tournament 0 is always open.
	/// </summary>
	static readonly int[] tournamentPrices = { 0, 5, 10 };
	static readonly string[] tournamentNames = { "Club Cup", "Masters", "Grand Slam" };

	public bool isTournamentOwned(int tournament) {
		return tournamentPrices[tournament] == 0 || PlayerSettings.instance.Model.ownedTournaments.Contains(tournament);
	}

	public void buyTournament(int tournament) {
		PlayerSettings settings = PlayerSettings.instance;
		settings.Model.ownedTournaments.Add(tournament);
		settings.Save();
	}

	public int priceForTournament(int tournament) {
		return tournamentPrices[tournament];
	}

	public string tournamentName(int tournament) {
		return tournamentNames[tournament];
	}

	/// <summary>
	/// True if any unowned tournament costs no more than the coins held. For example, 7 coins with
	/// nothing bought qualifies through the price of 5.
	/// </summary>
	public bool canPlayerBuyTournament() {
		int coins = PlayerSettings.instance.Model.coins;
		for (int i = 0; i < tournamentPrices.Length; i++) {
			if (!isTournamentOwned(i) && tournamentPrices[i] <= coins) {
				return true;
			}
		}
		return false;
	}
}
