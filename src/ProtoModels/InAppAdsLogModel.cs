/*
 * The per-ad logs plus the Unix timestamp of the last successful poll.
 */
using System.Collections.Generic;

namespace ProtoModels {
	public class InAppAdsLogModel {
		public List<AdLogModel> adLog;
		public long lastSuccessfulPollUnixTimestamp;
	}
}
