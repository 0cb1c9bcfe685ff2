// Stand-in for Unity IAP (service not rebuilt): no store; it initializes with the products the code adds and every purchase answers unpaid, unless a test pays the next one.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }

    public enum InitializationFailureReason { NoProductsAvailable }

    public enum PurchaseFailureReason { PaymentDeclined }

    public enum PurchaseProcessingResult { Complete, Pending }

    public interface IPurchasingModule { }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance() { return instance; }
    }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> idByStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores) idByStore[store] = id;
        }

        internal string For(string store)
        {
            string id;
            return idByStore.TryGetValue(store, out id) ? id : null;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return idByStore.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string store = Application.platform == RuntimePlatform.Android ? "GooglePlay" : "AppleAppStore";
            products.Add(new Product(new ProductDefinition(id, (storeIDs != null ? storeIDs.For(store) : null) ?? id)));
            return this;
        }
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, string storeSpecificId)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
        }

        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get { return "no store"; } }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata();
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get { return true; } }
    }

    public class ProductCollection
    {
        readonly List<Product> all;

        internal ProductCollection(List<Product> all) { this.all = all; }

        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id) ?? all.Find(p => p.definition.storeSpecificId == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

        public Product purchasedProduct { get; private set; }
    }

    public static class UnityPurchasing
    {
        static bool payNext;

        // Test only: the next purchase pays instead of being declined.
        public static void PayNextPurchaseForTest() { payNext = true; }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            Store store = new Store(listener, new ProductCollection(new List<Product>(builder.products)));
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;

            internal Store(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; private set; }

            public void InitiatePurchase(Product product)
            {
                if (payNext)
                {
                    payNext = false;
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                else
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            }

            public T GetExtension<T>() { return this is T extension ? extension : default(T); }

            public void RestoreTransactions(Action<bool> callback) { callback(false); }
        }
    }
}
