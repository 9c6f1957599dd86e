/*
 * Wraps Unity IAP for two consumable packages and one non-consumable product. Start triggers store
 * initialization once per process. OnInitialized stores the controller and extensions in static
 * fields, which the static helpers then use to buy, read prices and check receipts. Outcomes reach
 * the UI through EventHideInterfacePanel on the Wait panel: true with the product id on success,
 * and false on a failed purchase or when the store is not initialized. Restoring is attempted only
 * on Apple platforms.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class Purchaser : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// These fields are static, so they are shared by every Purchaser and outlive scene loads. They
	/// stay null until OnInitialized runs.
	/// </summary>
	private static IStoreController m_StoreController;       
	private static IExtensionProvider m_StoreExtensionProvider;
	
	void Start() 
	{
		Debug.Log("@@@Purchase Start");
		// Skips initialization when an earlier instance has already received the controller.
		if (m_StoreController == null) 
		{
			this.InitializePurchasing();
		}
	}
	
	public void InitializePurchasing() 
	{
		Debug.Log("@@@Purchase InitializePurchasing");
		if (IsInitialized()) 
		{
			return;
		}
		
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		
		// The first argument is the product id that BuyMethod expects; both stores use the same
		// store-specific id.
		builder.AddProduct("tablet_package_1", ProductType.Consumable, new IDs {{ "com.ralmera.grannyrun.tablet_package_1", AppleAppStore.Name }, { "com.ralmera.grannyrun.tablet_package_1", GooglePlay.Name }});
		builder.AddProduct("tablet_package_2", ProductType.Consumable, new IDs {{ "com.ralmera.grannyrun.tablet_package_2", AppleAppStore.Name }, { "com.ralmera.grannyrun.tablet_package_2", GooglePlay.Name }});
		builder.AddProduct("no_ads", ProductType.NonConsumable, new IDs {{ "com.ralmera.grannyrun.no_ads", AppleAppStore.Name }, { "com.ralmera.grannyrun.no_ads", GooglePlay.Name }});
		
		// Initialization is asynchronous and ends in OnInitialized or OnInitializeFailed, so a
		// purchase requested before then takes the not-initialized path.
		UnityPurchasing.Initialize(this, builder);
	}
	
	private static bool IsInitialized()
	{
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}
	
	public static void BuyMethod(string productId)
	{
		Debug.Log("@@@Purchase [BuyMethod] " + productId);
		BuyProductID(productId);
	}
	
	private static void BuyProductID(string productId)
	{
		try 
		{
			if (IsInitialized())
			{
				// WithID gives null for an unknown id, which is handled by the check below.
				Product product = m_StoreController.products.WithID(productId);
				if (product != null && product.availableToPurchase)
				{
					Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
					m_StoreController.InitiatePurchase(product);
				}
				else
				{
					Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				}
			}
			else
			{
				Debug.Log("BuyProductID FAIL. Not initialized.");
				// No purchase was started, so no store callback will follow; the Wait panel is
				// closed here with a failure flag.
				EventHideInterfacePanel.Publish(Interface.Panels.Wait, "purchase", false);
			}
		}
		catch (Exception e)
		{
			// Exceptions are only logged; no panel event is published on this path.
			Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
		}
	}
	
	public void RestorePurchases()
	{
		if (!IsInitialized())
		{
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;
		}
		
		// Only Apple players call RestoreTransactions; other platforms just log.
		if (Application.platform == RuntimePlatform.IPhonePlayer || 
		    Application.platform == RuntimePlatform.OSXPlayer)
		{
			Debug.Log("RestorePurchases started ...");
			
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			
			// The callback only logs the result; restored items are delivered through
			// ProcessPurchase.
			apple.RestoreTransactions((result) => 
			                          {
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		else
		{
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}
	
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;
		// products.all is an array, so GetLength(0) is its length. Each product's localized price
		// and title are logged once metadata is available.
		for (int i = 0; i < m_StoreController.products.all.GetLength(0); i++)
		{
			var meta = m_StoreController.products.all[i].metadata;
			Debug.Log("@@@Purchase localizedPriceString " + meta.localizedPriceString + " localizedTitle " + meta.localizedTitle);
		}
	}

	public static string GetPriceForProduct(int index)
	{
		// Indexes products.all directly, so this must only be called after initialization.
		return m_StoreController.products.all[index].metadata.localizedPriceString;
	}

	public static bool IsInitializeInApps()
	{
		if (m_StoreController != null)
		{
			return true;
		}
		return false;
	}
	
	public static bool HasReceipt(int index)
	{
		Debug.Log("HasReceipt");
		if (m_StoreController != null)
		{
			// Before initialization the method returns false; otherwise the index refers to
			// products.all, as in GetPriceForProduct.
			return m_StoreController.products.all[index].hasReceipt;
		}
		return false;
	}
	
	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}
	
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) 
	{
		Debug.Log("[PurchaseProcessingResult] id = " + args.purchasedProduct.definition.id + " storeSpecificId = " + args.purchasedProduct.definition.storeSpecificId);

		// Passes the purchased product id with a success flag, whereas the failure paths pass a
		// fixed tag with false.
		EventHideInterfacePanel.Publish(Interface.Panels.Wait, args.purchasedProduct.definition.id, true);

		Common.Methods.AnalyticsInAppPurchases(args.purchasedProduct.transactionID, args.purchasedProduct.metadata.localizedTitle, 1, args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.isoCurrencyCode, args.purchasedProduct.metadata.localizedPriceString);
		Common.Methods.AnalyticsRealPayment(args.purchasedProduct.transactionID, args.purchasedProduct.metadata.localizedPrice, args.purchasedProduct.metadata.localizedTitle, args.purchasedProduct.metadata.isoCurrencyCode);

        // Returning Complete tells Unity IAP the transaction is finished, so it is not delivered
        // again.
        return PurchaseProcessingResult.Complete;
	}
	
	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",  product.definition.storeSpecificId, failureReason));
		EventHideInterfacePanel.Publish(Interface.Panels.Wait, "purchase", false);
	}
}
