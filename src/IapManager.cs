using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Buys the no-ads product from the store (Unity IAP). MainUIManager.NoADSBuy raises the load block before
/// asking, and the store's answer, paid or failed, lowers it again.
/// </summary>
public class IapManager : MonoBehaviour, IStoreListener
{
    static IapManager sInstance = null;

    public static IapManager Instance
    {
        get
        {
            if (sInstance == null)
            {
                GameObject go = new GameObject("_IapManager");
                go.AddComponent<IapManager>();
            }
            return sInstance;
        }
    }

    const string kProductNoAds = "no_ads";

    IStoreController storeController;

    void Awake()
    {
        if (sInstance == null)
        {
            sInstance = this;
            DontDestroyOnLoad(gameObject);

            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            builder.AddProduct(kProductNoAds, ProductType.NonConsumable);
            UnityPurchasing.Initialize(this, builder);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void BuyNoAds()
    {
        // The store may not have answered Initialize yet: then there is nothing to buy from.
        if (storeController == null)
        {
            MainUIManager.Instance.LoadBlockOff();
            return;
        }
        storeController.InitiatePurchase(kProductNoAds);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("IAP init failed: " + error);
    }

    // Only a paid answer removes the ads, for good: PlayerInfo saves it.
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        PlayerInfo.Instance.BuyNoAds();
        MainUIManager.Instance.InActiveNoADSButton();
        MainUIManager.Instance.LoadBlockOff();
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        MainUIManager.Instance.LoadBlockOff();
    }
}
