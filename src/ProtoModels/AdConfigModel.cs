/*
 * Data for one ad: its link and link kind, image names, weight settings and a group index. It has
 * no behaviour.
 */
namespace ProtoModels {
	public class AdConfigModel {
		public string actionLink;
		public ActionLinkType linkType;
		public string iconImage;
		public string badgeImage;
		public float weight;
		public float minWeight;
		public int impressionsToMinWeight;
		public int clicksToMinWeight;
		public int groupIndex;
	}
}
