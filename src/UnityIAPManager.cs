/*
 * A singleton that survives scene loads, registers the serialized product ids with Unity IAP and
 * serves as its store listener. The product at index EProductId.PRODUCT_NO_ADS is non-consumable
 * and turns ads off when bought. Any other product adds the gems at the same index of productGems
 * to the saved total, so productIds and productGems must line up index by index. Prices, purchases
 * and restores need OnInitialized to have stored the controller and extensions. Until then, prices
 * come back empty and the other calls log and return.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class UnityIAPManager : MonoBehaviour, IStoreListener
{
	private static UnityIAPManager _instance;

	public static System.Action onRestoreDone;

	[SerializeField]
	private string[] productIds;

	[SerializeField]
	private int[] productGems;

	private IStoreController storeControllerRef;
	private IExtensionProvider extensionProviderRef;

	void Awake()
	{
		if(Instance == null)
		{
			DontDestroyOnLoad(this.gameObject);
			Instance = this;
		}
		else if(Instance != this)
		{
			Destroy(this.gameObject);
		}
	}

	public static UnityIAPManager Instance
	{
		get { return _instance; }
		private set { _instance = value; }
	}

	void Start()
	{
		if(productIds == null || productIds.Length <= 0)
		{
			Debug.Log("Product Ids are NULL");
			return;
		}

		if(storeControllerRef == null)
		{
			InitializePurchasing();
		}
	}

	private void InitializePurchasing()
	{
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		for(int i = 0; i < productIds.Length; i++)
		{
			// The no-ads product is recognized by its position in productIds, not by its id
			// string.
			if(i == (int)EProductId.PRODUCT_NO_ADS)
			{
				builder.AddProduct(productIds[i], ProductType.NonConsumable);
			}
			else
			{
				builder.AddProduct(productIds[i], ProductType.Consumable);
			}
		}

		UnityPurchasing.Initialize(this, builder);
	}

	private bool IsInitialized()
	{
		return storeControllerRef != null && extensionProviderRef != null;
	}

	public string[] GetAllProductCost()
	{
		string[] cost = new string[productIds.Length];

		for(int i = 0; i < productIds.Length; i++)
		{
			// Each entry starts empty, so an uninitialized store or an unavailable product gives
			// an empty price instead of null.
			cost[i] = string.Empty;

			if(IsInitialized())
			{
				Product product = storeControllerRef.products.WithID(productIds[i]);
				if(product != null && product.availableToPurchase)
				{
					cost[i] = product.metadata.localizedPriceString;
				}
			}
		}
		return cost;
	}

	public void BuyProduct(int _productId)
	{
		if(!IsInitialized())
		{
			Debug.Log("BuyProduct FAIL. Not initialized.");
			return;
		}

		// _productId is an index into productIds; the store then looks up the product by the id
		// string stored at that index.
		Product product = storeControllerRef.products.WithID(productIds[_productId]);
		if(product != null && product.availableToPurchase)
		{
			Debug.Log("Purchasing product: " + product.definition.id);
			storeControllerRef.InitiatePurchase(product);
		}
		else
		{
			Debug.Log("BuyProduct FAIL. Product not available.");
		}
	}

	public void RestorePurchases()
	{
		if(!IsInitialized())
		{
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;
		}

		IAppleExtensions apple = extensionProviderRef.GetExtension<IAppleExtensions>();
		// The restore goes through the Apple extension. Its result is only logged, and
		// onRestoreDone runs whether or not the restore succeeded.
		apple.RestoreTransactions((result) =>
		{
			Debug.Log("RestorePurchases result: " + result);
			if(onRestoreDone != null)
			{
				onRestoreDone();
			}
		});
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log("IAP Initialized");
		storeControllerRef = controller;
		extensionProviderRef = extensions;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("IAP Initialize Failed: " + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		string id = args.purchasedProduct.definition.id;

		if(string.Equals(id, productIds[(int)EProductId.PRODUCT_NO_ADS]))
		{
			PlayerPrefsPlus.Instance.SetBool(EKeys.KEY_SHOW_ADS.ToString(), false);
		}
		else
		{
			for(int i = 0; i < productIds.Length; i++)
			{
				// Every matching index is credited, so an id listed twice in productIds adds its
				// gems twice.
				if(string.Equals(id, productIds[i]))
				{
					int totalGems = PlayerPrefsPlus.Instance.GetInt(EKeys.KEY_TOTAL_GEMS.ToString());
					PlayerPrefsPlus.Instance.SetInt(EKeys.KEY_TOTAL_GEMS.ToString(), totalGems + productGems[i]);
				}
			}
		}
		Debug.Log("ProcessPurchase PASS. Product: " + id);
		EventManager.Instance.ExecuteEvent("UpdateStats");

		// Complete tells Unity IAP the purchase is finished. It is returned even when the id
		// matched no entry and nothing was granted.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log("Purchase Failed: " + product.definition.id + " " + failureReason);
	}
}
