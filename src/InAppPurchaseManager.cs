using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Sets up Unity IAP with one consumable product per Item member. It reports results to the rest of
/// the game only through NotificationCenter.
/// </summary>
public class InAppPurchaseManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Member names are the store product IDs through Enum.GetNames and ToString. Renaming a member
    /// changes which store product it maps to.
    /// </summary>
    public enum Item
    {

        consumable_coins1,
        consumable_coins2,
        consumable_coins3
    }

    /// <summary>
    /// Both arrays are indexed by the Item position, so their order must match
    /// consumable_coins1..3.
    /// </summary>
    private int[] _award = new int[]{2000, 5000, 15000};
    private float[] _price = new float[] {0.99f,1.99f,4.99f};

    public int GetAward(int id)
    {
        return _award[id];
    }

    public float GetPrice(int id)
    {
        return _price[id];
    }

    /// <summary>
    /// Static, so an initialized controller outlives this component. Start skips re-initialization
    /// while it is set.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    //Your products IDs. They should match the ids of your products in your store.
    private string[] _products;


    //Apple App Store-specific product identifier for the subscription product.
    private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";

    // Google Play Store-specific product identifier subscription product.
    private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";

    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }

        // Paired with Unsubscribe in OnDestroy. Removal works because the same method on the same
        // instance yields an equal delegate.
        NotificationCenter.Subscribe(Notification.ID.BuyConsumableItem, OnBuyConsumableItem);

    }

    private void OnDestroy()
    {
        NotificationCenter.Unsubscribe(Notification.ID.BuyConsumableItem, OnBuyConsumableItem);
    }

    public void BuyItem(InAppPurchaseManager.Item item)
    {
        BuyConsumable(item);
    }

    void OnBuyConsumableItem(Notification n)
    {
        // Data["ProductId"] must hold a boxed Item. A string stored under this key throws
        // InvalidCastException here.
        Item item = (Item) n.Data["ProductId"];
        BuyConsumable(item);
    }



    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // ProcessPurchase matches against this array, so it has to be filled before any purchase
        // callback arrives.
        _products = Enum.GetNames(typeof(Item));

        foreach (var productName in _products)
        {
            builder.AddProduct(productName, ProductType.Consumable);
        }

        // Asynchronous: the result arrives in OnInitialized or OnInitializeFailed. Until then
        // IsInitialized is false and purchases only log an error.
        UnityPurchasing.Initialize(this, builder);
    }


    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }



    private void BuyConsumable(Item item)
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(item.ToString());
    }


    void BuyProductID(string productId)
    {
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
                Debug.LogError("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            Debug.LogError("BuyProductID FAIL. Not initialized.");
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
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
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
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
    /// Nothing retries here. The controller stays null, so later BuyProductID calls only log until
    /// InitializePurchasing is called again.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.LogError("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Always returns Complete, even for unrecognized IDs, so the store does not redeliver.
    /// Subscribers must grant the award while handling ItemPurchaseSuccess.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        bool isKnownProduct = false;

        foreach (var productName in _products)
        {
            if (String.Equals(args.purchasedProduct.definition.id, productName, StringComparison.Ordinal))
            {
                isKnownProduct = true;
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

                Notification n = new Notification(Notification.ID.ItemPurchaseSuccess);
                // Sent as the product name string, unlike BuyConsumableItem, whose "ProductId"
                // holds an Item value.
                n.Data["ProductId"] = productName;
                NotificationCenter.Send(n);
            }
        }

        if (!isKnownProduct)
        {
            Debug.LogError(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));

        // Carries storeSpecificId under "Product", not the Item name under "ProductId" as success
        // does.
        Notification n = new Notification(Notification.ID.PurchaseFaild);
        n.Data["Product"] = product.definition.storeSpecificId;
        NotificationCenter.Send(n);
    }
}
