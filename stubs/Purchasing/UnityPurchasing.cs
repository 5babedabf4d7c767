// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service that can't be had here.
// The store answers unpaid: no product has a receipt and every purchase fails, unless a test's own
// call to ApprovePurchase lets the next purchase of that product through. Prices and descriptions
// come from the catalogue the host sets. Each Initialize is a fresh store with nothing owned.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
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

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RegisterPurchaseDeferredListener(Action<Product> callback);
    }

    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ProductUnavailable,
        PaymentDeclined,
        UserCancelled,
        Unknown
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum FastRegisterError
    {
        PasswordEmpty,
        Unknown
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    // Store-specific ids of a product.
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        Dictionary<string, string> m_ids = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
            {
                m_ids[store] = id;
            }
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return m_ids.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; private set; }
        public ProductType type { get; private set; }
    }

    public class ProductMetadata
    {
        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
        {
            localizedPriceString = priceString;
            localizedTitle = title;
            localizedDescription = description;
            isoCurrencyCode = currencyCode;
            this.localizedPrice = localizedPrice;
        }

        public string localizedPriceString { get; private set; }
        public string localizedTitle { get; private set; }
        public string localizedDescription { get; private set; }
        public string isoCurrencyCode { get; private set; }
        public decimal localizedPrice { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get { return metadata != null; } }
        public bool hasReceipt { get { return receipt != null; } }
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        internal List<Product> m_products = new List<Product>();

        public Product[] all
        {
            get { return m_products.ToArray(); }
        }

        public Product WithID(string id)
        {
            return m_products.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
        }

        public Product purchasedProduct { get; private set; }
    }

    public class StandardPurchasingModule
    {
        static StandardPurchasingModule s_instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return s_instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal List<ProductDefinition> m_products = new List<ProductDefinition>();

        /// <summary>
        /// The module argument is ignored in this stub; in Unity IAP it supplies the store
        /// implementation.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>
        /// storeIDs is dropped in this stub, so only the generic id reaches the store; Unity IAP
        /// uses them to map the product to each store's own id.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            m_products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // What the store offers, by product id; the host fills it.
        public static readonly Dictionary<string, ProductMetadata> catalogue = new Dictionary<string, ProductMetadata>();
        static HashSet<string> s_approved = new HashSet<string>();

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            internal IStoreListener m_listener;
            ProductCollection m_products = new ProductCollection();

            public ProductCollection products
            {
                get { return m_products; }
            }

            public void InitiatePurchase(Product product)
            {
                if (!s_approved.Remove(product.definition.id))
                {
                    m_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                product.transactionID = Guid.NewGuid().ToString();
                product.receipt = "{\"Store\":\"stand-in\",\"TransactionID\":\"" + product.transactionID + "\"}";
                // ProcessPurchase runs inside this call and its result is ignored, so returning
                // Pending changes nothing here; Unity IAP calls back later and keeps a pending
                // purchase until it is confirmed.
                m_listener.ProcessPurchase(new PurchaseEventArgs(product));
            }

            public T GetExtension<T>() where T : IStoreExtension
            {
                return (T)(IStoreExtension)this;
            }

            // Purchases are never deferred here.
            public void RegisterPurchaseDeferredListener(Action<Product> callback)
            {
            }
        }

        /// <summary>
        /// The listener is called before Initialize returns, whereas Unity IAP reports
        /// initialization asynchronously.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            s_approved.Clear();
            Store store = new Store();
            store.m_listener = listener;
            foreach (ProductDefinition definition in builder.m_products)
            {
                ProductMetadata metadata;
                catalogue.TryGetValue(definition.id, out metadata);
                store.products.m_products.Add(new Product(definition, metadata));
            }
            if (Array.TrueForAll(store.products.all, p => !p.availableToPurchase))
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            listener.OnInitialized(store, store);
        }

        // A test's own approval of the next purchase of that product.
        public static void ApprovePurchase(string productId)
        {
            s_approved.Add(productId);
        }
    }
}
