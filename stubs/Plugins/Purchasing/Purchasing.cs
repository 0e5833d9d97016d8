// Stands in for Unity IAP (UnityEngine.Purchasing, UnityEngine.Purchasing.Extension), the billing
// service: initializing hands the listener a store holding the configured products; a purchase is
// answered UNPAID (OnPurchaseFailed, PaymentDeclined): there is no billing here.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
	public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, Unknown }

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

	public interface IExtensionProvider { }

	public static class AppleAppStore { public const string Name = "AppleAppStore"; }
	public static class GooglePlay { public const string Name = "GooglePlay"; }

	public class ProductDefinition
	{
		public string id { get; private set; }
		/// <summary>The id in the store of this platform (Application.platform).</summary>
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }

		internal ProductDefinition(string id, string storeSpecificId, ProductType type)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
			this.type = type;
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		/// <summary>
		/// Always true here; Unity IAP takes it from the store's product data.
		/// </summary>
		public bool availableToPurchase { get { return true; } }

		internal Product(ProductDefinition definition) { this.definition = definition; }
	}

	public class ProductCollection
	{
		internal readonly List<Product> all = new List<Product>();

		public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }

		public PurchaseEventArgs(Product product) { purchasedProduct = product; }
	}

	/// <summary>A product's ids per store: `new IDs { { "money_1", AppleAppStore.Name }, ... }`.</summary>
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores) byStore[store] = id;
		}

		internal string For(string store, string fallback)
		{
			string id;
			return byStore.TryGetValue(store, out id) ? id : fallback;
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return byStore.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly ProductCollection products = new ProductCollection();

		/// <summary>
		/// The modules are ignored.
		/// </summary>
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			// The store id is chosen here when the product is added, from Application.platform.
			string store = Application.platform == RuntimePlatform.IPhonePlayer ? AppleAppStore.Name : GooglePlay.Name;
			products.all.Add(new Product(new ProductDefinition(id, storeIDs == null ? id : storeIDs.For(store, id), type)));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		/// <summary>
		/// Calls OnInitialized at once with the products as configured and never calls
		/// OnInitializeFailed, where Unity IAP first fetches them from the store asynchronously.
		/// </summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Store store = new Store(listener, builder.products);
			listener.OnInitialized(store, store);
		}

		class Store : IStoreController, IExtensionProvider
		{
			readonly IStoreListener listener;

			public Store(IStoreListener listener, ProductCollection products)
			{
				this.listener = listener;
				this.products = products;
			}

			public ProductCollection products { get; private set; }

			/// <summary>
			/// ProcessPurchase is never called, so no purchase ever completes.
			/// </summary>
			public void InitiatePurchase(Product product)
			{
				Debug.Log("Store: " + product.definition.storeSpecificId + " not bought: payment declined (no billing here)");
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			}
		}
	}
}
