// Stands in for Unity IAP 1.x (UnityEngine.Purchasing), the billing service. Here the store answers unpaid:
// prices come from the catalogue that the host gives, a purchase fails unless Approve (set by tests only)
// approves it, and a restore restores nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }
	public enum InitializationFailureReason { PurchasingUnavailable }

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
		public ProductType type { get; private set; }

		internal ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			this.type = type;
		}
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; internal set; }
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		public ProductMetadata metadata { get; internal set; }
		public bool availableToPurchase { get; internal set; }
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
			// Both module arguments are ignored here, whereas Unity IAP uses them to choose the
			// store.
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
			// Unity IAP reports initialization asynchronously; this stub calls OnInitialized
			// before Initialize returns.
			listener.OnInitialized(controller, controller);
		}

		static Product NewProduct(ProductDefinition definition)
		{
			string price;
			bool listed = StoreStandIn.Catalogue.TryGetValue(definition.id, out price);
			return new Product
			{
				definition = definition,
				metadata = new ProductMetadata { localizedPriceString = price ?? string.Empty },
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
			listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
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
