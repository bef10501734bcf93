// Stand-in for Unity IAP (UnityEngine.Purchasing): there is no store on this machine, so initialisation
// fails with PurchasingUnavailable on a later frame and no product is ever delivered through it.
using System;

namespace UnityEngine.Purchasing {
    public interface IStoreListener {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController {
        ProductCollection products { get; }
    }

    public interface IExtensionProvider { }

    public interface IPurchasingModule { }

    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public class ProductDefinition {
        public string id;
        public ProductType type;
    }

    public class ProductMetadata {
        public string localizedPriceString;
        public decimal localizedPrice;
        public string isoCurrencyCode;
    }

    public class Product {
        public ProductDefinition definition = new ProductDefinition();
        public ProductMetadata metadata = new ProductMetadata();
        public string receipt;
        public bool hasReceipt => receipt != null;
    }

    public class ProductCollection {
        public Product[] all = new Product[0];
        public Product WithID(string id) => Array.Find(all, o => o.definition.id == id);
    }

    public class PurchaseEventArgs {
        public Product purchasedProduct;
    }

    public class StandardPurchasingModule : IPurchasingModule {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder {
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();
    }

    public class ProductCatalog {
        public static ProductCatalog LoadDefaultCatalog() => new ProductCatalog();
    }

    public static class IAPConfigurationHelper {
        /// <summary>
        /// Empty body, so the catalog's products are never added to the builder, whereas Unity
        /// IAP's helper adds each catalog product to it.
        /// </summary>
        public static void PopulateConfigurationBuilder(ref ConfigurationBuilder builder, ProductCatalog catalog) { }
    }

    public static class UnityPurchasing {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) =>
            Host.Post(() => listener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable));
    }
}

namespace UnityEngine.Purchasing.Security {
    public interface IPurchaseReceipt {
        string productID { get; }
    }

    public class IAPSecurityException : Exception { }
    public class InvalidBundleIdException : IAPSecurityException { }
    public class MissingStoreSecretException : IAPSecurityException { }

    public class CrossPlatformValidator {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

        /// <summary>
        /// Every receipt throws IAPSecurityException here, valid or not, whereas Unity IAP's
        /// validator parses a receipt and returns its purchases, throwing only on one it cannot
        /// validate.
        /// </summary>
        public IPurchaseReceipt[] Validate(string receipt) => throw new IAPSecurityException();
    }

    public static class GooglePlayTangle {
        public static byte[] Data() => new byte[0];
    }

    public static class AppleTangle {
        public static byte[] Data() => new byte[0];
    }
}
