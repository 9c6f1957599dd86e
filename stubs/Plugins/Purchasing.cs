// Stands in for Unity IAP (UnityEngine.Purchasing): the builder's products, no receipts, every purchase unpaid unless a test sets StandInStore.PayNextPurchase.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum InitializationFailureReason { }
    public enum PurchaseFailureReason { PaymentDeclined }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IPurchasingModule { }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class GooglePlay { public const string Name = "GooglePlay"; }

    /// <summary>Test switch: the next InitiatePurchase pays (ProcessPurchase) instead of failing. Only tests set it.</summary>
    public static class StandInStore { public static bool PayNextPurchase; }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> ids = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (string s in stores) ids[s] = id; }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => ids.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        internal string For(string store, string fallback) => ids.TryGetValue(store, out string id) ? id : fallback;
    }

    public class ProductDefinition
    {
        public string id, storeSpecificId;
        public ProductType type;
    }

    public class ProductMetadata
    {
        public string localizedPriceString, localizedTitle, isoCurrencyCode;
        public decimal localizedPrice;
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        public bool availableToPurchase = true, hasReceipt;
        public string transactionID;
    }

    public class ProductCollection
    {
        public Product[] all;
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(IPurchasingModule first) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            decimal price = Convert.ToDecimal(StandInAccount.Data["prices"].ContainsKey(id) ? (double)StandInAccount.Data["prices"][id] : 0.99);
            // The store-specific ID is always the Google Play one, or the product ID when none is
            // given; Unity IAP uses the ID for the store the app runs on.
            products.Add(new Product {
                definition = new ProductDefinition { id = id, type = type, storeSpecificId = storeIDs.For(GooglePlay.Name, id) },
                metadata = new ProductMetadata { localizedTitle = id, localizedPrice = price, isoCurrencyCode = "USD", localizedPriceString = "$" + price.ToString(System.Globalization.CultureInfo.InvariantCulture) } });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, builder.products.ToArray());
            // Initialization completes before this returns; in Unity IAP, OnInitialized arrives
            // later, after the store answers.
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;
            int transactions;
            public ProductCollection products { get; }

            public Store(IStoreListener listener, Product[] all)
            {
                this.listener = listener;
                products = new ProductCollection { all = all };
            }

            public void InitiatePurchase(Product product)
            {
                bool paid = StandInStore.PayNextPurchase;
                StandInStore.PayNextPurchase = false;
                Later.Run(() =>
                {
                    if (!paid) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
                    product.transactionID = "stand-in-" + ++transactions;
                    product.hasReceipt = product.definition.type == ProductType.NonConsumable;
                    listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                });
            }

            public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

            /// <summary>
            /// Reports success at once and never replays ProcessPurchase for owned products, unlike
            /// a real Apple restore.
            /// </summary>
            public void RestoreTransactions(Action<bool> callback) => callback(true);
        }
    }
}
