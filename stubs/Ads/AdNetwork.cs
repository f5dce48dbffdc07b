// Stand-in for an ad network SDK (Ads): prints each ad it shows and reports every rewarded ad as watched to the end.
using System;
using UnityEngine;

namespace Ads
{
    public class AdNetwork
    {
        bool bannerShown;

        public void ShowBanner()
        {
            if (!bannerShown)
            {
                bannerShown = true;
                Host.Print("Ad: banner shown");
            }
        }

        public void HideBanner()
        {
            if (bannerShown)
            {
                bannerShown = false;
                Host.Print("Ad: banner hidden");
            }
        }

        public void ShowInterstitial()
        {
            Host.Print("Ad: interstitial shown");
        }

        // onEnd gets true when the ad was watched to the end, which is always.
        public void ShowRewarded(Action<bool> onEnd)
        {
            Host.Print("Ad: rewarded video shown, watched to the end");
            onEnd(true);
        }
    }
}
