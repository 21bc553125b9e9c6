/*
 * Two enums naming asset bundle kinds and server communication kinds.
 */
namespace DRConstant
{
	public enum DetailedAssetBundleType { TexItem, TexPathImageIcon }

	public enum ECommunicationType { PostShopExchange, PostMagicStonePurchase, PutUserReviewVersion, GetServerState, PutQuestPrepare }
}
