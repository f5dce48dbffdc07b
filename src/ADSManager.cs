using Ads;
using UnityEngine;

/// <summary>
/// Shows the ads through the ad network. Bought ad removal (PlayerInfo.RemoveADS) stops the banner and the
/// interstitials; the rewarded video the player asks for still shows.
/// </summary>
public class ADSManager : MonoBehaviour
{
    static ADSManager sInstance = null;
    AdNetwork adNetwork = new AdNetwork();

    public static ADSManager Instance
    {
        get
        {
            if (sInstance == null)
            {
                GameObject go = new GameObject("_ADSManager");
                go.AddComponent<ADSManager>();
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

    public void LineBannerOn()
    {
        if (PlayerInfo.Instance.RemoveADS)
        {
            return;
        }
        adNetwork.ShowBanner();
    }

    public void LineBannerOff()
    {
        adNetwork.HideBanner();
    }

    public void ShowInterstitial()
    {
        if (PlayerInfo.Instance.RemoveADS)
        {
            return;
        }
        adNetwork.ShowInterstitial();
    }

    // GameManager.OneMoreYesShowADS froze time for it; a video watched to the end continues the run.
    public void ShowRewardVideo()
    {
        adNetwork.ShowRewarded(OnRewardVideoEnded);
    }

    void OnRewardVideoEnded(bool watchedToEnd)
    {
        if (watchedToEnd)
        {
            GameManager.Instance.OneMoreYes();
        }
    }
}
