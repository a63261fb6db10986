/*
 * For one ad link, how many times it was shown and clicked.
 */
namespace ProtoModels {
	public class AdLogModel {
		public string adLink;
		public int timesShown;
		public int timesClicked;
	}
}
