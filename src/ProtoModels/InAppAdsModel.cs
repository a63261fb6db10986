/*
 * Ad settings: the ad list, seconds until the next poll, a server URL and a campaign name.
 */
using System.Collections.Generic;

namespace ProtoModels {
	public class InAppAdsModel {
		public List<AdConfigModel> adConfig;
		public long secondsTillPoll;
		public string serverURL;
		public string campaignName;
	}
}
