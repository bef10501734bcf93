/*
 * Error kinds that a StoreException carries.
 */
namespace DraneTro.Purchasing
{
	public enum StoreError
	{
		StoreNotInitialized,
		InvalidReceipt,
		PurchaseFailed
	}
}
