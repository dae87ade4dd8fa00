using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

/// <summary>
/// Unity IAP store listener that sets up the five products, starts purchases, validates receipts
/// and grants money, cash or the stage unlock before saving.
/// </summary>
public class InAppPurchaser : MonoBehaviour , IStoreListener
{
	public static InAppPurchaser instance_ ;
	/// <summary>
	/// Lazy singleton: uses a scene instance if one exists, otherwise creates a new GameObject
	/// carrying this component.
	/// </summary>
	public static InAppPurchaser Instance
	{
		get
		{
			if(instance_ == null)
			{
				instance_ = FindObjectOfType(typeof(InAppPurchaser)) as InAppPurchaser;
				
				if(instance_ == null)
				{					
					GameObject singletonObject  = new GameObject("7_InApp");
					instance_  = singletonObject.AddComponent(typeof(InAppPurchaser)) as InAppPurchaser;
				}
			}
			return instance_;
		}
	}



    /// <summary>
    /// Static, so a second instance sees the same controller and IsInitialized stays true for it.
    /// </summary>
    private static IStoreController storeController;          // The Unity Purchasing system.
    private static IExtensionProvider extensionProvider;      // The store-specific Purchasing subsystems.

    /// <summary>
    /// Called with the purchase index 0 to 4 on a granted purchase, or -1 on a failed purchase.
    /// </summary>
    private Delegate_Void_SetInt dg_PurchaseEvent;


	// Product identifiers for all products capable of being purchased. The same identifiers are used 
	// as the general identifiers and as the store-specific identifiers on each store.
	public const string productId1 = "velvetec.deadrain.money_0";
	public const string productId2 = "velvetec.deadrain.money_1";
	public const string productId3 = "velvetec.deadrain.cash_0";
	public const string productId4 = "velvetec.deadrain.cash_1";
	/// <summary>
	/// The unlock is registered as Consumable below, so the store keeps no ownership record to
	/// restore it from.
	/// </summary>
	public const string productId5 = "velvetec.deadrain.unlock_0";

	void Start () 
	{
		InitializePurchasing();
	}

	/// <summary>
	/// Both references are only set together in OnInitialized, so either one being null means setup
	/// has not finished.
	/// </summary>
	private bool IsInitialized()
	{
		return (storeController != null && extensionProvider != null);
	}


	public void InitializePurchasing() 
	{
		// Makes repeated calls harmless once the store has answered successfully.
		if (IsInitialized())
		{
			return;
		}

		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		// Add a product to sell / restore by way of its identifier, associating the general identifier
		// with its store-specific identifiers.
		builder.AddProduct(productId1, ProductType.Consumable, new IDs(){
			{productId1 , AppleAppStore.Name},
			{productId1 , GooglePlay.Name},
		});

		builder.AddProduct(productId2, ProductType.Consumable, new IDs(){
			{productId2 , AppleAppStore.Name},
			{productId2 , GooglePlay.Name},
		});

		builder.AddProduct(productId3, ProductType.Consumable, new IDs(){
			{productId3 , AppleAppStore.Name},
			{productId3 , GooglePlay.Name},
		});


		builder.AddProduct(productId4, ProductType.Consumable, new IDs(){
			{productId4 , AppleAppStore.Name},
			{productId4 , GooglePlay.Name},
		});

		builder.AddProduct(productId5, ProductType.Consumable, new IDs(){
			{productId5 , AppleAppStore.Name},
			{productId5 , GooglePlay.Name},
		});

		// Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
		// and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
		UnityPurchasing.Initialize(this, builder);

	}


	public void BuyProductID(string productId)
	{
		try
		{
			// If Purchasing has been initialized ...
			if (IsInitialized())
			{
				// ... look up the Product reference with the general product identifier and the Purchasing 
				// system's products collection

				Product product = storeController.products.WithID(productId);

				// If the look up found a product for this device's store and that product is ready to be sold ... 
				if (product != null && product.availableToPurchase)
				{
					Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
					// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
					// asynchronously.
					storeController.InitiatePurchase(product);
				}
				else
				{
					Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				}
			}
			// Otherwise ...
			else
			{
				// ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
				// retrying initiailization.
				Debug.Log("BuyProductID FAIL. Not initialized.");
			}	
		}
		// Complete the unexpected exception handling ...
		catch (System.Exception e) 
		{
			// ... by reporting any unexpected exception for later diagnosis.
			Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
		}
	}


	public void RestorePurchase()
	{
		// If Purchasing has not yet been set up ...
		if (!IsInitialized())
		{
			// ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;
		}

		// If we are running on an Apple device ... 
		if (Application.platform == RuntimePlatform.IPhonePlayer || 
			Application.platform == RuntimePlatform.OSXPlayer)
		{
			// ... begin restoring purchases
			Debug.Log("RestorePurchases started ...");

			// Fetch the Apple store-specific subsystem.
			var apple = extensionProvider.GetExtension<IAppleExtensions>();
			// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
			// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
			apple.RestoreTransactions((result) => {
				// The first phase of restoration. If no more responses are received on ProcessPurchase then 
				// no purchases are available to be restored.
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		// Otherwise ...
		else
		{
			// We are not running on an Apple device. No work is necessary to restore purchases.
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}




	//  
	// --- IStoreListener
	//

	public void OnInitialized(IStoreController sc, IExtensionProvider ep)
	{
		// Purchasing has succeeded initializing. Collect our Purchasing references.
		Debug.Log("OnInitialized : PASS");

		// Overall Purchasing system, configured with products for this application.
		storeController = sc;
		// Store specific subsystem, for accessing device-specific store features.
		extensionProvider = ep;
	}


	public void OnInitializeFailed(InitializationFailureReason reason)
	{
		// Purchasing set-up has not succeeded. Check InitializationFailureReason for more information.
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + reason);
	}

	public void SetPurchaseEvent( Delegate_Void_SetInt _event )
	{
		dg_PurchaseEvent = _event;
	}


	/// <summary>
	/// Validates the receipt first; only a valid receipt grants content, saves it and notifies the
	/// listener.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		// A consumable product has been purchased by this user.

		Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

		//Save Info
		int _purchaseIndex = -1;

		// Cleared only when validation throws IAPSecurityException; any other exception from
		// Validate is not caught here.
		bool _save = true;

		// Application.identifier must match the bundle id in the receipt, or validation fails.
		var validator =
			new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
		try {
			// On Google Play, result has a single product ID.
			// On Apple stores, receipts contain multiple products.
			var result = validator.Validate(args.purchasedProduct.receipt);
			// For informational purposes, we list the receipt(s)
			Debug.Log("Receipt is valid. Contents:");
			foreach (IPurchaseReceipt productReceipt in result) {
				Debug.Log(productReceipt.productID);
				Debug.Log(productReceipt.purchaseDate);
				Debug.Log(productReceipt.transactionID);
			}
		} catch (IAPSecurityException) {
			Debug.Log("Invalid receipt, not unlocking content");
			_save = false;
		}
		
		// An invalid receipt skips granting but still returns Complete below, so the store will
		// not redeliver it.
		if(_save)
		{
			// Test the ID of the completed purchase to determine which product to deliver.
			switch (args.purchasedProduct.definition.id) 
			{
			// Index order 0 to 4 follows productId1 to productId5, and the purchase event receives
			// that index.
			case productId1:
				_purchaseIndex = 0;
				//SetInfo
				Manager.Instance.SetBaseInfo(EnumList.BASEINFOTYPE.Money_0,40000, true);
				break;
			case productId2:
				_purchaseIndex = 1;
				//SetInfo
				Manager.Instance.SetBaseInfo(EnumList.BASEINFOTYPE.Money_0,90000, true);
				
				break;
			case productId3:
				_purchaseIndex = 2;
				//SetInfo
				Manager.Instance.SetBaseInfo(EnumList.BASEINFOTYPE.CashCount,400, true);
				break;
			case productId4:
				_purchaseIndex = 3;
				//SetInfo
				Manager.Instance.SetBaseInfo(EnumList.BASEINFOTYPE.CashCount,900, true);
				break;
			case productId5:
				_purchaseIndex = 4;
				//SetInfo
				Manager.Instance.SetBaseInfo(EnumList.BASEINFOTYPE.AllStageLv,1, false);
				break;
			}
			// Saves even when the id matches no case, in which case _purchaseIndex stays -1.
			Manager.Instance.Save_BaseInfo();
			
			if( dg_PurchaseEvent != null )
				dg_PurchaseEvent(_purchaseIndex);
		}


		// Return a flag indicating whether this product has completely been received, or if the application needs 
		// to be reminded of this purchase at next app launch.
		return PurchaseProcessingResult.Complete;
	}


	/// <summary>
	/// Also reports -1 to the purchase event so the caller can leave its waiting state.
	/// </summary>
	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)   {
		// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
		// this reason with the user to guide their troubleshooting actions.
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));


		if( dg_PurchaseEvent != null )
			dg_PurchaseEvent(-1);
	}


}
