using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Buys the no-ads product from the store. MainUIManager.NoADSBuy raises the load block before asking, and
/// the store's answer, paid or not, lowers it again.
/// </summary>
public class IapManager : MonoBehaviour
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

    void Awake()
    {
        if (sInstance == null)
        {
            sInstance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void BuyNoAds()
    {
        Store.Buy("no_ads", OnNoAdsAnswered);
    }

    void OnNoAdsAnswered(bool paid)
    {
        // Only a paid answer removes the ads, for good: PlayerInfo saves it.
        if (paid)
        {
            PlayerInfo.Instance.BuyNoAds();
            MainUIManager.Instance.InActiveNoADSButton();
        }
        MainUIManager.Instance.LoadBlockOff();
    }
}
