/*
 * Store contract: product checks and prices by alias, purchases and restores returned as Futures,
 * and events for purchased and restored products.
 */
using System;
using DraneTro.Async;

namespace DraneTro.Purchasing
{
	public interface IStore
	{
		bool isInitialized { get; }
		int purchasesCount { get; }

		event Action<ProductInfo, ProductRestoreSource> ProductRestored;
		event Action<ProductInfo> ProductPurchased;

		bool HasProduct(string productAlias);
		string GetProductPrice(string productAlias);
		Future<int> RestorePurchases();
		Future BuyProduct(string productAlias);
	}
}
