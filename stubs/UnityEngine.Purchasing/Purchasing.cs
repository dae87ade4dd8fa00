// Stand-in for the in-app store package (UnityEngine.Purchasing): a local store that answers every purchase unpaid unless a test pays it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine.Purchasing.Security;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public interface IPurchasingModule { }
    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IStoreController { ProductCollection products { get; } void InitiatePurchase(Product product); }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        StandardPurchasingModule() { }
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    /// <summary>Store name to store-specific id pairs.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> map = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (var s in stores) map[s] = id; }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => map.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();
        ConfigurationBuilder() { }
        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();
        /// <summary>
        /// The storeIDs argument is ignored, so storeSpecificId is always the product id; the
        /// package uses the id listed for the active store.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            definitions.RemoveAll(d => d.id == id);
            definitions.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type) { this.id = id; storeSpecificId = id; this.type = type; }
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
    }

    public class Product
    {
        public Product(ProductDefinition definition, string receipt = null) { this.definition = definition; this.receipt = receipt; }
        public ProductDefinition definition { get; }
        public bool availableToPurchase { get; internal set; }
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] products) { all = products; }
        public Product[] all { get; }
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; }
    }

    public static class UnityPurchasing
    {
        static bool payNext;
        // Issued receipt text -> its contents; only the validator reads it.
        static readonly Dictionary<string, Receipt> issued = new Dictionary<string, Receipt>();

        /// <summary>TEST HOOK, only tests call it: the next purchase is paid instead of declined.</summary>
        public static void PayNextPurchase() { payNext = true; }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.definitions.Count == 0) { listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable); return; }
            var products = builder.definitions.Select(d => new Product(d) { availableToPurchase = true }).ToArray();
            var store = new Store(listener, new ProductCollection(products));
            // Both callbacks run inside Initialize, before it returns. The package calls back
            // later, once the store has answered.
            listener.OnInitialized(store, store);
        }

        internal static Receipt Find(string receipt)
        {
            if (receipt == null) return null;
            return issued.TryGetValue(receipt, out var r) ? r : null;
        }

        sealed class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;
            public Store(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }
            public ProductCollection products { get; }
            public T GetExtension<T>() where T : IStoreExtension => this is T t ? t : default;
            /// <summary>
            /// The callback always gets true, and no earlier purchase is replayed through
            /// ProcessPurchase, unlike the package on Apple's store.
            /// </summary>
            public void RestoreTransactions(Action<bool> callback) => callback?.Invoke(true); // nothing to restore

            public void InitiatePurchase(Product product)
            {
                if (!payNext) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
                payNext = false;
                var r = new Receipt(Application.identifier, product.definition.id, Guid.NewGuid().ToString(), DateTime.UtcNow);
                string text = JsonSerializer.Serialize(new { Store = "StandInStore", BundleId = r.bundleId, ProductId = r.productID, TransactionId = r.transactionID, PurchaseDate = r.purchaseDate.ToString("o") });
                issued[text] = r;
                product.receipt = text;
                // The Complete or Pending that ProcessPurchase returns is dropped, so a Pending
                // purchase is never delivered again. The package keeps redelivering it until it is
                // confirmed.
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
        }
    }

    internal sealed record Receipt(string bundleId, string productID, string transactionID, DateTime purchaseDate) : IPurchaseReceipt;
}
