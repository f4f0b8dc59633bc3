// Stand-in for Unity IAP (UnityEngine.Purchasing), the app store's billing service. No billing service is
// here: Initialize answers at once with the builder's products, every product answers unpaid (no
// receipt), and a purchase fails. Only a test's own call (UnityPurchasing.SetReceiptForTest) gives a
// product a receipt.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class StandardPurchasingModule
    {
        static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();
        StandardPurchasingModule() { }
        public static StandardPurchasingModule Instance() { return _instance; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();
        ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Products.RemoveAll(p => p.id == id);
            Products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, ProductType type) { this.id = id; storeSpecificId = id; }
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(string title) { localizedTitle = title; }
        public string localizedTitle { get; private set; }
        public string localizedDescription { get { return string.Empty; } }
        public string localizedPriceString { get { return "£2.99"; } }
    }

    /// <summary>A product as the store knows it: title its id, a plain price, and unpaid unless a test set a receipt.</summary>
    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata(definition.id);
        }
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get { return true; } }
        public string receipt { get { return UnityPurchasing._receipt(definition.id); } }
        public bool hasReceipt { get { return receipt != null; } }
    }

    public class ProductCollection
    {
        readonly Product[] _all;
        internal ProductCollection(Product[] all) { _all = all; }
        public Product[] all { get { return (Product[])_all.Clone(); } }

        /// <summary>The product with this id, or null.</summary>
        public Product WithID(string id) { return Array.Find(_all, p => p.definition.id == id); }
    }

    public class PurchaseEventArgs { }

    public static class UnityPurchasing
    {
        static readonly Dictionary<string, string> _receipts = new Dictionary<string, string>();

        /// <summary>Answers at once: the listener's OnInitialized gets a controller holding the builder's products.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = builder.Products.ConvertAll(d => new Product(d)).ToArray();
            var store = new Store(listener, new ProductCollection(products));
            listener.OnInitialized(store, store);
        }

        /// <summary>Test hook: gives the product a receipt (it then answers paid); null takes it away.</summary>
        public static void SetReceiptForTest(string productId, string receipt)
        {
            if (receipt == null) _receipts.Remove(productId); else _receipts[productId] = receipt;
        }

        /// <summary>Test hook: takes every receipt a test set away.</summary>
        public static void ClearReceiptsForTest() { _receipts.Clear(); }

        internal static string _receipt(string productId)
        {
            string receipt;
            return _receipts.TryGetValue(productId, out receipt) ? receipt : null;
        }

        /// <summary>The controller and its extensions: there is no billing service to buy from.</summary>
        sealed class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener _listener;
            public Store(IStoreListener listener, ProductCollection products) { _listener = listener; this.products = products; }

            public ProductCollection products { get; private set; }

            public void InitiatePurchase(Product product)
            {
                if (product == null) { Debug.LogError("InitiatePurchase: product is null"); return; }
                bool known = Array.IndexOf(products.all, product) >= 0;
                _listener.OnPurchaseFailed(product, known ? PurchaseFailureReason.PurchasingUnavailable : PurchaseFailureReason.ProductUnavailable);
            }

            public T GetExtension<T>() where T : IStoreExtension { return this is T extension ? extension : default(T); }

            /// <summary>The store is asked and finds nothing more to restore: the callback answers true.</summary>
            public void RestoreTransactions(Action<bool> callback) { callback(true); }
        }
    }
}
