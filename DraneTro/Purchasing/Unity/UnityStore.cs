/*
 * Wraps Unity IAP behind the game's IStore, with products addressed by alias and mapped to store
 * ids through UnityStoreProductsSettings. Initialize builds a receipt validator and a
 * configuration from the default product catalog, then hands this object to UnityPurchasing, whose
 * listener callbacks later store the controller and clear the loading flag. BuyProduct does not
 * use the Unity controller: it parks a Completer under the alias and calls UE.ASDK.instance.Pay,
 * whose result string comes back through payCallback. payCallback completes the matching Completer
 * or, when none is pending, grants awards by product type. Unity IAP purchase callbacks resolve
 * the same Completer table after receipt validation, or raise ProductRestored for purchases no
 * pending buy is waiting on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.game.commands;
using Assets.game.logic.account;
using Assets.game.logic.starterpack;
using Assets.game.logic.storeRepo;
using Assets.game.model.shared.award;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using DraneTro.Async;
using DraneTro.Logging;
using DraneTro.Unity;

namespace DraneTro.Purchasing.Unity
{
	public class UnityStore : IStore, UnityEngine.Purchasing.IStoreListener
	{
		private static readonly ILog m_log = LogManager.GetLogger(typeof(UnityStore));

		public bool isInitialized
		{
			// Both fields are set together only in OnInitialized, so this stays false before that
			// callback and for good after an initialization failure.
			get { return m_storeController != null && m_storeExtensionProvider != null; }
		}

		public event Action<ProductInfo, ProductRestoreSource> ProductRestored;

		public event Action<ProductInfo> ProductPurchased;

		private UnityStoreProductsSettings m_settings;
		private IStoreController m_storeController;
		private IExtensionProvider m_storeExtensionProvider;
		private CrossPlatformValidator m_validator;

		/// <summary>
		/// Pending buys keyed by product alias, at most one per alias. BuyProduct adds entries, and
		/// payCallback, HandlePurchase and OnPurchaseFailed remove the entry they complete.
		/// </summary>
		private readonly Dictionary<string, Completer> m_completers = new Dictionary<string, Completer>();

		/// <summary>
		/// Starts true and is cleared by either OnInitialized or OnInitializeFailed;
		/// GetProductPrice shows a placeholder while it is set.
		/// </summary>
		private IMutableAtom<bool> _loading = Atom.Value<bool>(true);
		
		public Future Initialize(UnityStoreProductsSettings settings)
		{
			return Future.Run(() =>
			{
				// m_storeController is set only in OnInitialized, so this rejects a repeat call
				// only after a successful initialization.
				if (m_storeController != null)
					throw new InvalidOperationException("Already initialized.");
				m_settings = settings;

				// ValidateReceipt uses this validator for every purchase and restore, checking
				// receipts against the tangle data and this app's identifier.
				m_validator = new CrossPlatformValidator(
					GooglePlayTangle.Data(),
					AppleTangle.Data(),
					Application.identifier);

				var purchasingModule = UnityEngine.Purchasing.StandardPurchasingModule.Instance();
				var builder = ConfigurationBuilder.Instance(purchasingModule);

				var catalog = ProductCatalog.LoadDefaultCatalog();

				IAPConfigurationHelper.PopulateConfigurationBuilder(ref builder, catalog);

				m_log.Debug("Initializing...");
				// The lambda returns right after starting initialization; OnInitialized or
				// OnInitializeFailed arrives later through the IStoreListener methods below.
				UnityPurchasing.Initialize(this, builder);
				
			});
		}
		
		public int purchasesCount
		{
			get
			{
				if (!isInitialized)
					return 0;
				// Counts products of any type that hold a receipt, consumables included; 0 until
				// initialized.
				return m_storeController.products.all.Count(p => p.hasReceipt);
			}
		}

		public bool HasProduct(string productAlias)
		{
			var product = GetProduct(productAlias);
			if (product == null)
				return false;
			// Consumables always give false here. Before initialization GetProduct returns null;
			// after it, an alias missing from the settings throws instead.
			return product.definition.type == ProductType.NonConsumable && product.hasReceipt;
		}

		public string GetProductPrice(string productAlias)
		{
			// Three outcomes: "..." while initialization is pending, null when the product cannot
			// be found (including after a failed initialization), otherwise the store's localized
			// price text.
			if (_loading.value)
			{
				return "...";
			}

			var product = GetProduct(productAlias);
			if (product == null)
				return null;

			return product.metadata.localizedPriceString;
		}

		private Product GetProduct(string productAlias)
		{
			if (!isInitialized)
				return null;
			
			// An unknown alias throws ArgumentException from the settings rather than yielding
			// null.
			string productId = m_settings.GetIdByAlias(productAlias);
			var product = m_storeController.products.WithID(productId);
			if (product == null)
				return null;

			return product;
		}

		public Future<int> RestorePurchases()
		{
			// Reads receipts already loaded by the controller and does not ask the platform store
			// to restore; each non-consumable whose receipt passes validation raises
			// ProductRestored with source Manual and adds one to the returned count.
			return Future.Run(() =>
			{
				if (!isInitialized)
					throw new StoreException(StoreError.StoreNotInitialized);

				var products = m_storeController.products;
				
				var restoredCount = 0;
				foreach (var p in products.all)
				{
					if (p.definition.type != ProductType.NonConsumable)
						continue;

					if (!p.hasReceipt)
						continue;

					var validation = ValidateReceipt(p);
					// Products whose receipt fails validation are skipped without any log or
					// event.
					if (validation != null)
						continue;

					var productAlias = m_settings.GetAliasById(p.definition.id);
					restoredCount++;
					ProductRestored?.Invoke(GetProductInfo(productAlias, p), ProductRestoreSource.Manual);
				}
				return restoredCount;
			});
		}

		public Future BuyProduct(string productAlias)
		{
			// Aliases containing "ASDK_" skip the pay call: every occurrence of the prefix is
			// removed and the rest goes straight to payCallback as if a payment had returned it.
			// Unless a buy is pending under that name, this reaches RestoreCallback; for example
			// "ASDK_ticket6" becomes "ticket6", which grants 50 tickets if StoreRepo reports its
			// type as "ticket".
			if(productAlias != null && productAlias.Contains("ASDK_"))
			{
				return Future.Value().Then(() =>
				{
					this.payCallback(productAlias.Replace("ASDK_", ""));
				});
			}

			return Future.Run(() =>
			{
				// A new buy for an alias that is already pending drops the earlier Completer
				// without completing it.
				if (m_completers.ContainsKey(productAlias))
					m_completers.Remove(productAlias);

				var completer = new Completer();

				m_completers.Add(productAlias, completer);

				// The future returned below completes when payCallback receives a result equal to
				// this alias, or when a Unity IAP callback resolves the same key.
				UE.ASDK.instance.Pay(productAlias, (result) =>
				{
					payCallback(result);
				});
				return completer.future;
			});
		}

		public void payCallback(string result)
		{
			// A null result is ignored, leaving any pending buy waiting.
			if(result == null)
				return;
			
			Completer completer;
			// When a pending buy matches, its future completes and no award is granted here.
			if (m_completers.TryGetValue(result, out completer))
			{
				completer.Complete();
				m_completers.Remove(result);
				return;
			}
			
			this.RestoreCallback(result);
		}

		/// <summary>
		/// Called for results with no pending buy, and recursively for starter pack contents; every
		/// call disables ads before dispatching on the type StoreRepo reports for the product name.
		/// </summary>
		private void RestoreCallback(string result)
		{
			var account = DraneTro.Unity.Locator.Resolve<IAccount>();
			account.DisableAds();
			// 不是订阅类付费时，返回商品类型
			var awardKey = Locator.Resolve<StoreRepo>().GetProductType(result);
			switch (awardKey)
			{
				// 立即给玩家加刀
				case "knife":
					new GrantAwardCommand(AwardDef.NewKnifeAward(result)).Execute();
					break;
				// 立即给玩家加票
				case "ticket":
					var count = 0;
					// Only these four names carry a ticket amount, e.g. "ticket15" gives 120; any
					// other name of type "ticket" leaves count at 0 and grants nothing.
					if("ticket2".Equals(result))
					{
						count = 20;
					}
					if("ticket6".Equals(result))
					{
						count = 50;
					}
					if("ticket15".Equals(result))
					{
						count = 120;
					}
					if("ticket35".Equals(result))
					{
						count = 250;
					}
					
					if(count != 0)
					{
						new GrantAwardCommand(AwardDef.NewTicketAward(count)).Execute();
					}
					break;
				// 立即解锁角色
				case "character":
					new GrantAwardCommand(AwardDef.NewCharacterAward(result)).Execute();
					break;
				// 立即解锁补给箱
				case "box":
					new GrantAwardCommand(AwardDef.NewBoxAward(result)).Execute();
					break;
				// 立即解锁关卡
				case "level":
					new GrantAwardCommand(AwardDef.NewLevelAward(result)).Execute();
					break;
				// 立即解锁work 是对礼包 进行奖励发放
				 case "starterpack":
					 // Each non-empty award key of the starter pack is fed back through
					 // RestoreCallback, so it is dispatched by its own StoreRepo type and disables
					 // ads again.
					 var starterpackAwards =  Locator.Resolve<Starterpack>().GetItem(result);
					 foreach (var awardDef in starterpackAwards.awards)
					 {
						 if(!string.IsNullOrEmpty(awardDef.awardKey))
						 RestoreCallback(awardDef.awardKey);
					 }
					 //额外增加20钥匙
					 new GrantAwardCommand(AwardDef.NewTicketAward(20)).Execute();
					break;
				// Unknown types grant nothing, though ads were already disabled above.
				default:
					break;
			}
		}
		
		void UnityEngine.Purchasing.IStoreListener.OnInitializeFailed(InitializationFailureReason error)
		{
			_loading.value = false;
			// Either way the controller stays unset, so isInitialized remains false; only the log
			// level differs.
			if (error == InitializationFailureReason.PurchasingUnavailable)
			{
				m_log.Warn(error);
				return;
			}
			m_log.Error(error);
		}
		
		
		
		PurchaseProcessingResult UnityEngine.Purchasing.IStoreListener.ProcessPurchase(PurchaseEventArgs e)
		{
			Product purchasedProduct = e.purchasedProduct;
			HandlePurchase(purchasedProduct);
			// Returning Complete tells Unity IAP the transaction is finished whatever validation
			// concluded in HandlePurchase.
			return PurchaseProcessingResult.Complete;
		}
		
		/// <summary>
		/// Shared by ProcessPurchase and duplicate-transaction failures. With a pending buy, a
		/// valid receipt raises ProductPurchased before completing it, and an invalid one fails it
		/// with the StoreException. With none, a valid receipt is reported as an automatic restore
		/// and an invalid one is only logged.
		/// </summary>
		private void HandlePurchase(Product product)
		{
			var productAlias = m_settings.GetAliasById(product.definition.id);
			var validation = ValidateReceipt(product);
			// The arguments are indexed so the status comes first, e.g. "Purchase completed:
			// <alias>".
			m_log.DebugFormat("Purchase {1}: {0}", productAlias, validation == null ? "completed" : "failed");

			Completer completer;
			if (m_completers.TryGetValue(productAlias, out completer))
			{
				if (validation == null)
				{
					ProductPurchased?.Invoke(GetProductInfo(productAlias, product));
					completer.Complete();
				}
				else
				{
					completer.CompleteException(validation);
				}
				m_completers.Remove(productAlias);
				return;
			}

			if (validation == null)
			{
				// Order is successfully received from Apple Store/Google Play, but it was not initiated from the game.
				// Maybe a promoted product was purchased and now is restored.
				ProductRestored?.Invoke(GetProductInfo(productAlias, product), ProductRestoreSource.Auto);
				return;
			}
			
			m_log.WarnFormat("Product restore failed: {0}", validation.Message);
		}

		/// <summary>
		/// Returns null for a valid receipt and a StoreException otherwise. The receipt may hold
		/// several entries; one must carry this product's id. Exceptions other than the three
		/// caught here propagate to the caller.
		/// </summary>
		private StoreException ValidateReceipt(Product purchasedProduct)
		{
			StoreException result;
			try
			{
				IPurchaseReceipt[] purchasedProductReceipts = m_validator.Validate(purchasedProduct.receipt);
				IPurchaseReceipt purchasedProductReceipt =
					purchasedProductReceipts.FirstOrDefault(o => o.productID == purchasedProduct.definition.id);
				if (purchasedProductReceipt == null)
				{
					result = new StoreException(StoreError.InvalidReceipt, "Invalid product");
				}
				else
				{
					result = null;
				}
			}
			catch (InvalidBundleIdException)
			{
				result = new StoreException(StoreError.InvalidReceipt, "Invalid bundle");
			}
			catch (MissingStoreSecretException)
			{
				result = new StoreException(StoreError.InvalidReceipt, "Missing store");
			}
			catch (IAPSecurityException)
			{
				result = new StoreException(StoreError.InvalidReceipt, "IAP Security");
			}
			return result;
		}
		
		void UnityEngine.Purchasing.IStoreListener.OnPurchaseFailed(Product product, PurchaseFailureReason p)
		{
			var productId = product.definition.id;
			var productAlias = m_settings.GetAliasById(productId);

			// The reason is compared by enum name; a duplicate transaction is handled as a
			// purchase so a pending buy can still complete.
			if(p.ToString() == "DuplicateTransaction")
			{
				m_log.DebugFormat("Purchase duplicated: {0}", productAlias);
				HandlePurchase(product);
			}
			else
			{
				m_log.WarnFormat("Purchase failed: {0}", productAlias);
				// User cancellation becomes OperationCanceledException so callers can tell it
				// apart from real store failures.
				Exception ex = p == PurchaseFailureReason.UserCancelled
					? (Exception) new OperationCanceledException()
					: new StoreException(StoreError.PurchaseFailed, p.ToString());
				
				Completer completer;
				if (m_completers.TryGetValue(productAlias, out completer))
				{
					completer.CompleteException(ex);
					m_completers.Remove(productAlias);
					return;
				}
				
				// A failure with no pending buy is only logged.
				m_log.Error(ex.Message);
			}
		}

		void UnityEngine.Purchasing.IStoreListener.OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			// Setting both fields makes isInitialized true.
			m_storeController = controller;
			m_storeExtensionProvider = extensions;
			_loading.value = false;

			m_log.Debug("Initialized");
		}
		
		private static ProductInfo GetProductInfo(string alias, Product product)
		{
			return new ProductInfo(alias, product.definition.id, product.metadata.localizedPrice, product.metadata.isoCurrencyCode);
		}
		
	}
}
