// Stand-in for the ad network behind AdsManager: it has no ad to show.
using System;
using UnityEngine;

namespace Ads
{
    public static class AdService
    {
        /// <summary>Only tests set this. When true, a rewarded video is watched to the end.</summary>
        public static bool TestVideoCompletes;

        public static bool ShowBanner()
        {
            Debug.Log("[Ads] banner: no fill");
            return false;
        }

        public static bool ShowInterstitial()
        {
            Debug.Log("[Ads] interstitial: no fill");
            return false;
        }

        public static void ShowRewardedVideo(Action<bool> onDone)
        {
            Debug.Log(TestVideoCompletes ? "[Ads] rewarded video watched (test)" : "[Ads] rewarded video: no fill");
            onDone(TestVideoCompletes);
        }
    }
}
