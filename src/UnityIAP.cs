/*
 * Wraps Unity IAP for three consumable products, each with a generic ID mapped to separate App
 * Store and Google Play product names. When no controller exists yet, Start registers the products
 * and initializes asynchronously. OnInitialized stores the controller and extension provider in
 * static fields, so they outlive any single instance. Buy1 to Buy3 start a purchase whose outcome
 * arrives later in ProcessPurchase or OnPurchaseFailed. Every outcome sets IAP to true, including
 * a refusal before the purchase starts, and IAPFail tells success from failure. Nothing here sets
 * IAP back to false.
 */
using System;
using Parse;
using System.Xml.Serialization;
using Facebook;
using LitJson;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SocialPlatforms;

using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;


public class UnityIAP : MonoBehaviour, IStoreListener
{
	/// <summary>
    /// Unity IAP 쓰는 법 
    /// </summary>
    /// 1. 유니티프로젝트를 생성한다.
    /// Window > Services 에 들어가서 IAP 를 체크해준다.
    /// 2. 위의 코드 에서 kProductIDConsumable1 등을 원하는 물건 id 로 바꾼다.
    /// 3. 구글 플레이 에 들어가서 똑같은 아이디의 인앱 상품을 생성해준다.


	private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

	public static string kProductIDConsumable1 = "Item_1";
    public static string kProductNameAppleConsumable1  = "money_1";   
    public static string kProductNameGooglePlayConsumable1 = "money_4"; 
	
	public static string kProductIDConsumable2 = "Item_2";
    public static string kProductNameAppleConsumable2  = "money_2";
	public static string kProductNameGooglePlayConsumable2 = "money_5"; 
	
	public static string kProductIDConsumable3 = "Item_3";
    public static string kProductNameAppleConsumable3  = "money_3";  
	public static string kProductNameGooglePlayConsumable3 = "money_6"; 

	public static bool IAP = false;
	public static bool IAPFail = false;

	void Start()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

	public void InitializePurchasing() 
    {
        // Returning early stops a second initialization once both store objects exist.
        if (IsInitialized())
        {
            return;
        }
		
        // Each AddProduct call maps one generic ID to its store-specific names. Purchases and
        // ProcessPurchase refer to products only by the generic ID.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(kProductIDConsumable1, ProductType.Consumable, new IDs(){
            { kProductNameAppleConsumable1, AppleAppStore.Name },
            { kProductNameGooglePlayConsumable1, GooglePlay.Name },
        });

		 builder.AddProduct(kProductIDConsumable2, ProductType.Consumable, new IDs(){
			{ kProductNameAppleConsumable2, AppleAppStore.Name },
			{ kProductNameGooglePlayConsumable2, GooglePlay.Name },
		});
		
		builder.AddProduct(kProductIDConsumable3, ProductType.Consumable, new IDs(){
        	{ kProductNameAppleConsumable3, AppleAppStore.Name },
        	{ kProductNameGooglePlayConsumable3, GooglePlay.Name },
    	});
		

        // Initialization is asynchronous and reports back to this object's OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

		
    private bool IsInitialized()
    {
        // OnInitialized assigns both store objects together, so either one being null means no
        // successful initialization has happened yet.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    private void BuyProductID(string productId)
    {
        try
        {
            if (IsInitialized())
            {
                Product product = m_StoreController.products.WithID(productId);

                // A product the store does not know, or one that cannot be bought right now, is
                // reported as a failure at once without contacting the store.
                if (product != null && product.availableToPurchase)
                {   
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // This call returns immediately; success or failure is reported later through
                    // the listener callbacks.
                    m_StoreController.InitiatePurchase(product);
                }
                
                else
                {
                    IAP = true;
                	IAPFail = true;
                    Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            
            else
            {
                IAP = true;
                IAPFail = true;
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        
        catch (Exception e)
        {
            // Any exception from the store call is handled like a failed purchase.
            IAP = true;
            IAPFail = true;
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

	    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {

        Debug.Log("OnInitialized: PASS");

        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // A failed initialization leaves the controller null. Later purchase attempts then fail as
        // not initialized, and the next Start of an instance tries again.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) 
    {
       	// Ordinal comparison matches IDs exactly, including case. All three known products get the
       	// same success handling and grant nothing here.
       	if (string.Equals(args.purchasedProduct.definition.id, kProductIDConsumable1, StringComparison.Ordinal))
        {   
            IAP = true;
            IAPFail = false;
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }

		else if (string.Equals(args.purchasedProduct.definition.id, kProductIDConsumable2, StringComparison.Ordinal))
        {   
            IAP = true;
            IAPFail = false;
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
		
		else if (string.Equals(args.purchasedProduct.definition.id, kProductIDConsumable3, StringComparison.Ordinal))
        {   
            IAP = true;
            IAPFail = false;
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }

        else 
        {
            IAP = true;
            IAPFail = true;
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Every branch returns Complete, which tells Unity IAP the purchase is finished so it is
        // not delivered again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) 
    {
        IAP = true;
        IAPFail = true;

		// Shows the raw failure reason to the player before logging it.
		PopupManager.Instance.Open1Button("OnPurchaseFailed", failureReason.ToString(), "OK");
		
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));

    }

	public void Buy1 ()
    {
        BuyProductID(kProductIDConsumable1);
    }
	
	public void Buy2 ()
    {
        BuyProductID(kProductIDConsumable2);
    }
	
	public void Buy3 ()
    {
        BuyProductID(kProductIDConsumable3);
    }
}
