/*
 * Lists three load states for an asset bundle: downloading, creating, completed.
 */
namespace AssetBundles
{
	public enum AssetBundleLoadState
	{
		Downloading,
		Creating,
		Completed
	}
}
