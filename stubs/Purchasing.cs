// Stand-in for Unity IAP (UnityEngine.Purchasing and .Security), the billing service. It is not
// rebuilt: the store answers every purchase unpaid (OnPurchaseFailed). Only a test's own call to
// UnityPurchasing.testPays makes it pay, with a receipt that CrossPlatformValidator reads back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public static class AppleAppStore { public const string Name = "AppleAppStore"; }

	public class IDs : IEnumerable
	{
		readonly Dictionary<string, string> ids = new Dictionary<string, string>();
		public void Add(string id, params string[] stores) { foreach (var s in stores) ids[s] = id; }
		public IEnumerator GetEnumerator() { return ids.GetEnumerator(); }
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
		/// <summary>
		/// The store IDs are ignored here, so a product keeps one ID for every store.
		/// </summary>
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			products.Add(new ProductDefinition { id = id, type = type });
			return this;
		}
	}

	public class ProductDefinition
	{
		public string id;
		public ProductType type;
	}

	public class ProductMetadata
	{
		public string localizedTitle, localizedPriceString;
	}

	public class Product
	{
		public ProductDefinition definition;
		public ProductMetadata metadata;
		public bool availableToPurchase;
		public string receipt;
	}

	public class ProductCollection
	{
		internal List<Product> all = new List<Product>();
		public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; internal set; }
	}

	public interface IStoreExtension { }

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
		void RegisterPurchaseDeferredListener(Action<Product> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public static class UnityPurchasing
	{
		/// <summary>Tests only: the next purchases are paid, with testReceipt when it is set.</summary>
		public static bool testPays;
		public static string testReceipt;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new Store(listener, builder);
			// OnInitialized runs here before Initialize returns, while Unity IAP reports it later,
			// asynchronously.
			listener.OnInitialized(store, store);
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			readonly IStoreListener listener;
			readonly ProductCollection collection = new ProductCollection();

			public Store(IStoreListener listener, ConfigurationBuilder builder)
			{
				this.listener = listener;
				foreach (var d in builder.products)
					collection.all.Add(new Product { definition = d, availableToPurchase = true, metadata = new ProductMetadata { localizedTitle = d.id, localizedPriceString = "0.99" } });
			}

			public ProductCollection products { get { return collection; } }

			public void InitiatePurchase(Product product)
			{
				if (!testPays)
				{
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
					return;
				}
				product.receipt = testReceipt ?? new JObject { { "Store", AppleAppStore.Name }, { "TransactionID", Guid.NewGuid().ToString() }, { "Payload", product.definition.id } }.ToString();
				// The listener's answer is ignored here, so a Pending result is not kept for
				// redelivery as Unity IAP would keep it.
				listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
			}

			public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

			/// <summary>Nothing was ever paid for here, so there is nothing to restore.</summary>
			public void RestoreTransactions(Action<bool> callback) { callback(true); }

			public void RegisterPurchaseDeferredListener(Action<Product> callback) { }
		}
	}
}

namespace UnityEngine.Purchasing.Security
{
	public class IAPSecurityException : Exception
	{
		public IAPSecurityException(string message) : base(message) { }
	}

	public interface IPurchaseReceipt
	{
		string productID { get; }
		DateTime purchaseDate { get; }
		string transactionID { get; }
	}

	public class AppleInAppPurchaseReceipt : IPurchaseReceipt
	{
		public string productID { get; internal set; }
		public DateTime purchaseDate { get; internal set; }
		public string transactionID { get; internal set; }
		public string originalTransactionIdentifier { get; internal set; }
		public DateTime subscriptionExpirationDate { get; internal set; }
		public DateTime cancellationDate { get; internal set; }
		public int quantity { get; internal set; }
	}

	public class GooglePlayReceipt : IPurchaseReceipt
	{
		public string productID { get; internal set; }
		public DateTime purchaseDate { get; internal set; }
		public string transactionID { get; internal set; }
		public int purchaseState { get; internal set; }
	}

	public static class AppleTangle
	{
		/// <summary>Placeholder bytes where the Apple root certificate would be.</summary>
		public static byte[] Data() { return new byte[16]; }
	}

	public class CrossPlatformValidator
	{
		/// <summary>
		/// The key, certificate and bundle ID are ignored here, so no signature or bundle check is
		/// made, unlike Unity's validator.
		/// </summary>
		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

		/// <summary>Reads a receipt back: JSON naming the store, a transaction and the product, else IAPSecurityException.</summary>
		public IPurchaseReceipt[] Validate(string unityIAPReceipt)
		{
			JObject r;
			try { r = JObject.Parse(unityIAPReceipt ?? ""); }
			catch (Exception e) { throw new IAPSecurityException("Malformed receipt: " + e.Message); }
			string store = (string)r["Store"], id = (string)r["TransactionID"], product = (string)r["Payload"];
			if (store != AppleAppStore.Name || string.IsNullOrEmpty(id) || string.IsNullOrEmpty(product))
				throw new IAPSecurityException("Receipt is not from this store");
			// The purchase date is the time of validation, not a value read from the receipt.
			return new IPurchaseReceipt[] { new AppleInAppPurchaseReceipt { productID = product, transactionID = id, originalTransactionIdentifier = id, purchaseDate = DateTime.UtcNow, quantity = 1 } };
		}
	}
}
