/*
 * Two kinds of ad action link, in-app or store, numbered 0 and 1.
 */
namespace ProtoModels {
	public enum ActionLinkType {
		InAppLink = 0,
		StoreLink = 1
	}
}
