// Stand-in for the Noodle ads service: a rewarded ad is always there and closes at once as watched; an interstitial only logs.
using System;
using UnityEngine;

namespace Noodle
{
    public class NoodleAds : NoodleSingleton<NoodleAds>
    {
        public static event Action<bool> NoodleEventRewardedVideoAdClosed;

        public static int RewardedAdsShown;
        public static int InterstitialAdsShown;

        public bool IsRewardedAdAvailable
        {
            get { return true; }
        }

        public void InitializeAds(bool trackingAllowed)
        {
            Debug.Log("[NoodleAds] Initialized, tracking allowed: " + trackingAllowed);
        }

        public void ShowRewardedAd(Action<bool> callback)
        {
            RewardedAdsShown++;
            Debug.Log("[NoodleAds] Rewarded ad shown and closed, watched.");
            if (callback != null)
            {
                callback(true);
            }
            if (NoodleEventRewardedVideoAdClosed != null)
            {
                NoodleEventRewardedVideoAdClosed(true);
            }
        }

        public void ShowInterstitialAd()
        {
            InterstitialAdsShown++;
            Debug.Log("[NoodleAds] Interstitial ad shown.");
        }
    }
}
