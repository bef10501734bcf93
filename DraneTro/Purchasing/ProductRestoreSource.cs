/*
 * Whether a product restore was started manually or automatically.
 */
namespace DraneTro.Purchasing
{
	public enum ProductRestoreSource
	{
		Manual,
		Auto
	}
}
