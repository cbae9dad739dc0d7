using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Events;
using Firebase.Analytics;

// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
public class InappUnity : MonoBehaviour , IStoreListener
{


    // Product identifiers for all products capable of being purchased:
    // "convenience" general identifiers for use with Purchasing, and their store-specific identifier 
    // counterparts for use with and outside of Unity Purchasing. Define store-specific identifiers 
    // also on each platform's publisher dashboard (iTunes Connect, Google Play Developer Console, etc.)

    // General product identifiers for the consumable, non-consumable, and subscription products.
    // Use these handles in the code to reference which product to purchase. Also use these values 
    // when defining the Product Identifiers on the store.
    public static string kProductIDConsumable = "Consumable";
    /// <summary>
    /// These are added to the builder under the same ids, with no store-specific ids.
    /// </summary>
    public static string kProductIDNonConsumable = "Nonconsumable";
    public static string kProductIDSubscription = "Subscription";

    /// <summary>
    /// Added as a Subscription product; GetIDInapp also returns it for any id outside 1 to 6.
    /// </summary>
    public const string removeads = "prinolor.lovepets.item.removeads00";
    
    public const string item02 = "prinolor.lovepets.item.item02";
    public const string item03 = "prinolor.lovepets.item.item03";
    public const string item04 = "prinolor.lovepets.item.item04";
    public const string item05 = "prinolor.lovepets.item.item05";
    public const string item06 = "prinolor.lovepets.item.item06";
    public const string Combox_Auto01 = "prinolor.lovepets.item.combo.item01";
    public const string Combox_Auto02 = "prinolor.lovepets.item.combo.item02";
    public const string Combox_Auto03 = "prinolor.lovepets.item.combo.item03";

    /// <summary>
    /// Static so the store connection outlives this object; Start skips set-up when it is already
    /// set.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    public static InappUnity instance;

    /// <summary>
    /// Holds one pending callback; each buy or restore call replaces it, dropping any earlier one
    /// that has not fired.
    /// </summary>
    System.Action onCompleted;
    /// <summary>
    /// When set, BuyProductID and InappCombo run the callback at once without contacting the store.
    /// </summary>
    public bool isTester;

    /// <summary>
    /// Keeps one instance across scene loads; any later copy destroys its own object.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(this.gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }
    }

    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    /// <summary>
    /// Set-up finishes asynchronously; until OnInitialized runs, IsInitialized stays false and
    /// purchases are refused.
    /// </summary>
    private void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        builder.AddProduct(kProductIDConsumable, ProductType.Consumable);
        // Continue adding the non-consumable product.
        builder.AddProduct(kProductIDNonConsumable, ProductType.NonConsumable);
        // Add the subscription product with its store-specific IDs.
        builder.AddProduct(removeads, ProductType.Subscription, new IDs(){
            {removeads,GooglePlay.Name},
            {removeads,AppleAppStore.Name}
        });

        // Each id is used as its own Google Play and App Store id.
        builder.AddProduct(item02, ProductType.Consumable, new IDs(){
            {item02,GooglePlay.Name},
            {item02,AppleAppStore.Name}
        });

        builder.AddProduct(item03, ProductType.Consumable, new IDs(){
            {item03,GooglePlay.Name},
            {item03,AppleAppStore.Name}
        });

        builder.AddProduct(item04, ProductType.Consumable, new IDs(){
            {item04,GooglePlay.Name},
            {item04,AppleAppStore.Name}
        });

        builder.AddProduct(item05, ProductType.Consumable, new IDs(){
            {item05,GooglePlay.Name},
            {item05,AppleAppStore.Name}
        });

        builder.AddProduct(item06, ProductType.Consumable, new IDs(){
            {item06,GooglePlay.Name},
            {item06,AppleAppStore.Name}
        });

        // Only this combo id is added, and BuyProductID can find only ids added to the builder.
        builder.AddProduct(Combox_Auto01, ProductType.Consumable, new IDs(){
            {Combox_Auto01,GooglePlay.Name},
            {Combox_Auto01,AppleAppStore.Name}
        });


        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    /// <summary>
    /// Both references are set together in OnInitialized, so a null one means set-up has not
    /// finished or has failed.
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void BuyProductID(string productId, Action action)
    {
        onCompleted = null;
        onCompleted =  action;
        if (isTester)
        {
            onCompleted();
            onCompleted = null;
            return;
        }

        // When the purchase cannot start below, the callback stays stored and is not called.
        Debug.Log("productId: " + productId);
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);

            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initialization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases(Action action)
    {    
        // Replaces any pending purchase callback, so a restore takes over the completion of a
        // purchase in progress.
        onCompleted = null;
        onCompleted = action;
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            // Here and on non-Apple platforms the callback is kept but never called.
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                if(result) {
                    // Restored transactions also reach ProcessPurchase, which may fire and clear
                    // the callback before this runs.
                    Debug.Log("RestorePurchases continuing: " + result.ToString() + ". If no further messages, no purchases available to restore.");
                    var products = m_StoreController.products.all;
                    foreach (var product in products)
                    {
                        if (product.hasReceipt)
                        {
                            // The callback fires at most once however many products hold receipts,
                            // but the event is logged for each of them.
                            if (onCompleted != null)
                            {
                                onCompleted();
                            }
                            onCompleted = null;
                            FirebaseAnalytics.LogEvent("RESTORE PUSH");
                        }
                    }
                }
            });	
        }
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    /// <summary>
    /// Maps 1 to 6 to product ids; any other value, such as 0 or 7, falls back to removeads.
    /// </summary>
    public static string GetIDInapp (int id)
    {
        switch (id)
        {
            case 1:
                return removeads;
            case 2:
                return item02;
            case 3:
                return item03;
            case 4:
                return item04;
            case 5:
                return item05;
            case 6:
                return item06;
            default:
                break;
        }
        return removeads;
    }

    // Purchasing combos
    public void InappCombo(string key,Action onComplete){

        // key is not used: every call buys Combox_Auto01, and a null onComplete buys nothing.
        if (onComplete != null)
        {
            if (!isTester)
                BuyProductID(Combox_Auto01, onComplete);
            else {
                onComplete();
                onComplete = null;
            }
        }
    }

    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// Failure is only logged; IsInitialized stays false, so every later buy or restore is refused.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }
    /// <summary>
    /// On Android and iPhone, any id known to the controller fires the stored callback; on other
    /// platforms every purchase does.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.
        Debug.Log("ProcessPurchase");

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {

          
            Debug.Log("ProcessPurchase " + args.purchasedProduct.definition.type);
            // A found product fires the callback and clears it, so it runs once per purchase.
            if (m_StoreController.products.WithID(args.purchasedProduct.definition.id) != null)
            {
                onCompleted();
                onCompleted = null;
            }
        
            // Or ... a non-consumable product has been purchased by this user.
            else if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            // Or ... a subscription product has been purchased by this user.
            else if (String.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }

         
            // Or ... an unknown product has been purchased by this user.
            else
            {
                Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
                FirebaseAnalytics.LogEvent("BUY_FAILURE");
            }

        }
        else 
        {
            // Off Android and iPhone, as in the editor, the callback fires without checking the
            // product id.
            onCompleted();
            onCompleted = null;
             
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// The stored callback is neither called nor cleared; it stays pending until the next buy or
    /// restore replaces it.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        FirebaseAnalytics.LogEvent("BUY_FAILURE");
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));

    }

 
}
