/*
 * Sets up Unity IAP with four consumable Google Play products, buys them, and turns each completed
 * purchase into diamonds. Start records the component in inst and calls InitializePurchasing,
 * which passes the product list to UnityPurchasing.Initialize with this object as listener.
 * OnInitialized stores the controller and extension provider in statics, and IsInitialized checks
 * them before BuyProductID or RestorePurchase does anything. The store then answers through
 * ProcessPurchase or OnPurchaseFailed. ProcessPurchase credits gameData.diaDt with a bonus
 * percentage and fires gameFlow.inAppPurchasedComplete.
 */
using UnityEngine;
using System;
using UnityEngine.Purchasing;

public class InAppPurhaser : MonoBehaviour, IStoreListener
{
    public const string productId1 = "a_igbkr_0001";
    public const string productId2 = "a_igbkr_0002";
    public const string productId3 = "a_igbkr_0003";
    public const string productId4 = "a_igbkr_0004";


    /// <summary>
    /// Assigned in Start, so it stays null until a component has started, and the last one to start
    /// replaces it.
    /// </summary>
    public static InAppPurhaser inst;

    /// <summary>
    /// Null until OnInitialized runs. Being static, these are shared by every instance.
    /// </summary>
    private static IStoreController storeController;

    private static IExtensionProvider extensionProvider;


    /// <summary>
    /// The restore callback is built on the first restore and then reused for all later calls.
    /// </summary>
    static Action<bool> lv = null;

    void Start()
    {
        inst = this;

        // Initialize IAP
        InitializePurchasing();
    }

    // 이미 초기화 되었는가?
    private bool IsInitialized()
    {
        // Both references are set together in OnInitialized. After OnInitializeFailed they stay
        // null, so purchases and restores are refused.
        return storeController != null && extensionProvider != null;
    }

    public IStoreController GStoreController
    {
        get
        {
            return storeController;
        }
    }

    // Initialize
    public void InitializePurchasing()
    {
        // Returns early only once OnInitialized has stored both references.
        if (IsInitialized())
        {
            return;
        }

        // 초기화가 안됐다면, 초기화 진행
        var module = StandardPurchasingModule.Instance();
        // Each of the four ids is added as a consumable, which can be bought again and again. Each
        // id also maps to the same string as its GooglePlay store id.
        var builder = ConfigurationBuilder.Instance(module);

        // 구매할 제품 추가
        // Android
        builder.AddProduct(productId1, ProductType.Consumable, new IDs
            {
                {productId1, "GooglePlay" }
            });

        builder.AddProduct(productId2, ProductType.Consumable, new IDs
            {
                {productId2, "GooglePlay" }
            });

        builder.AddProduct(productId3, ProductType.Consumable, new IDs
            {
                {productId3, "GooglePlay" }
            });

        builder.AddProduct(productId4, ProductType.Consumable, new IDs
            {
                {productId4, "GooglePlay" }
            });

        // Initialization is asynchronous. The result comes back later through OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    /*  buyProductID
     *  @brief   다이아 구매
     *  
     *  @param   productId
     *  
     *  @return  
     */
    public void BuyProductID(string productId)
    {
        // Every failure path only logs, and the method returns nothing, so callers can't tell a
        // started purchase from a refused one.
        try
        {
            if (IsInitialized())
            {
                // WithID gives null for an id missing from the configuration. The check after it
                // handles that case.
                Product product = storeController.products.WithID(productId);

                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // Asynchronous. The result arrives later at ProcessPurchase or
                    // OnPurchaseFailed, not here.
                    storeController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases. Apple currently requires explicit purchase restoration for IAP.
    public void RestorePurchase()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restores run only on the iPhone and macOS players. Every other platform just logs.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = extensionProvider.GetExtension<IAppleExtensions>();

            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            if (lv == null)
            {
                lv = new Action<bool>((bool result) =>
                {
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                });
            }

            // The callback only logs the result. Each restored product is delivered separately
            // through ProcessPurchase.
            apple.RestoreTransactions(lv);
        }
        else
        {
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


    /// <summary>
    /// Only logs. The references stay null, so a later InitializePurchasing call tries again.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason reason)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + reason);
    }


    /// <summary>
    /// An id that matches none of the four cases gets no credit but still returns Complete.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

        switch (args.purchasedProduct.definition.id)
        {
            // 500개
            case productId1:
                {
                    gameData.diaDt.AddDia(500);
                    gameFlow.inAppPurchasedComplete.Invoke();
                }
                break;

            // 2500개
            case productId2:
                {
                    // A 10 percent bonus gives 2500 + (ulong)(2500 × 10 × 0.01) = 2750 diamonds.
                    gameData.diaDt.AddDia(2500, 10);
                    gameFlow.inAppPurchasedComplete.Invoke();
                }
                break;

            // 5000개
            case productId3:
                {
                    gameData.diaDt.AddDia(5000, 20);
                    gameFlow.inAppPurchasedComplete.Invoke();
                }
                break;

            // 25000개
            case productId4:
                {
                    // A 30 percent bonus gives 25000 + 7500 = 32500 diamonds.
                    gameData.diaDt.AddDia(25000, 30);
                    gameFlow.inAppPurchasedComplete.Invoke();
                }
                break;
        }

        // Complete tells Unity IAP the transaction is finished, so the store will not deliver it
        // again.
        return PurchaseProcessingResult.Complete;
    }

    /*  OnPurchaseFailed
     *  @brief   인앱 실패 처리  
     *  
     *  @param   product         : 상품 정보
     *  @param   failureReason   : 실패 이유
     *  
     *  @return  
     */
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Only logs the store-specific id. Nothing is credited.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
