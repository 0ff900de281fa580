// Stands in for Unity IAP 1.x (UnityEngine.Purchasing), the billing service. Here the store answers unpaid:
// prices come from the catalogue that the host gives, a purchase fails unless Approve (set by tests only)
// approves it, and a restore restores nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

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
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
		void InitiatePurchase(string productId);
		void ConfirmPendingPurchase(Product product);
	}

	public interface IStoreExtension { }

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IPurchasingModule { }

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }

		internal ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			storeSpecificId = id;
			this.type = type;
		}
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; internal set; }
		public decimal localizedPrice { get; internal set; }
		public string isoCurrencyCode { get; internal set; }
		public string localizedTitle { get; internal set; }
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		public ProductMetadata metadata { get; internal set; }
		public bool availableToPurchase { get; internal set; }
		public bool hasReceipt { get; internal set; }
		public string transactionID { get; internal set; }
	}

	public class ProductCollection
	{
		public Product[] all { get; internal set; }

		public Product WithID(string id)
		{
			return all.FirstOrDefault(p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; internal set; }
	}

	public class ConfigurationBuilder
	{
		internal List<ProductDefinition> definitions = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			definitions.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public static class StoreStandIn
	{
		public static Dictionary<string, string> Catalogue = new Dictionary<string, string>();
		public static Func<Product, bool> Approve;
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Debug.Log("[IAP] Initialize " + builder.definitions.Count + " products");
			StoreController controller = new StoreController(listener, builder.definitions.Select(NewProduct).ToArray());
			listener.OnInitialized(controller, controller);
		}

		static Product NewProduct(ProductDefinition definition)
		{
			string price;
			bool listed = StoreStandIn.Catalogue.TryGetValue(definition.id, out price);
			decimal amount;
			decimal.TryParse(new string((price ?? "").Where(c => char.IsDigit(c) || c == '.').ToArray()), NumberStyles.Number, CultureInfo.InvariantCulture, out amount);
			return new Product
			{
				definition = definition,
				metadata = new ProductMetadata { localizedPriceString = price ?? string.Empty, localizedPrice = amount, isoCurrencyCode = string.Empty, localizedTitle = definition.id },
				availableToPurchase = listed
			};
		}
	}

	class StoreController : IStoreController, IExtensionProvider, IAppleExtensions
	{
		IStoreListener listener;

		public ProductCollection products { get; private set; }

		public StoreController(IStoreListener listener, Product[] all)
		{
			this.listener = listener;
			products = new ProductCollection { all = all };
		}

		public void InitiatePurchase(string productId)
		{
			InitiatePurchase(products.WithID(productId));
		}

		public void InitiatePurchase(Product product)
		{
			if (product == null || !product.availableToPurchase)
			{
				Debug.Log("[IAP] Purchase of an unavailable product");
				listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
				return;
			}
			Debug.Log("[IAP] Purchase " + product.definition.id + " for " + product.metadata.localizedPriceString);
			if (StoreStandIn.Approve == null || !StoreStandIn.Approve(product))
			{
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}
			product.hasReceipt = true;
			product.transactionID = Guid.NewGuid().ToString("N");
			listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
		}

		public void ConfirmPendingPurchase(Product product)
		{
			Debug.Log("[IAP] Confirm " + product.definition.id);
		}

		public T GetExtension<T>() where T : IStoreExtension
		{
			return this is T extension ? extension : default(T);
		}

		public void RestoreTransactions(Action<bool> callback)
		{
			Debug.Log("[IAP] Restore: nothing to restore");
			Engine.After(1f, () => callback(true));
		}
	}
}
