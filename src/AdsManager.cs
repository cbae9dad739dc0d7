using System;
using Ads;
using UnityEngine;

/// <summary>
/// Persistent singleton over the ad network: banner, an interstitial every timerAds-th request
/// (none of either once remove-ads is bought), rewarded video, and the sale data of the shop.
/// </summary>
public class AdsManager : MonoBehaviour
{
    public static AdsManager InstanceAds;
    // Set from remote config by HandleFireBase; timerAds is also its default value there.
    public static int timerAds = 3;
    public static string timerOpenApp = "";

    public int combox = 1;
    public int[] saleInapp = new int[0];
    // ShopManager reads it by skin slot without a length check, so it has a slot per shop value.
    public int[] saleSkin = new int[Enum.GetValues(typeof(UserObject.SHOP_VALUE)).Length];

    private int countInterstitial;

    private void Awake()
    {
        if (InstanceAds == null)
        {
            DontDestroyOnLoad(this.gameObject);
            InstanceAds = this;
        }
        else if (InstanceAds != this)
        {
            Destroy(gameObject);
        }
    }

    public void showBanner()
    {
        if (UtilsGame.GetRemovesAds())
        {
            return;
        }
        AdService.ShowBanner();
    }

    public void ShowInterstitalsCount()
    {
        if (UtilsGame.GetRemovesAds())
        {
            return;
        }
        countInterstitial++;
        if (countInterstitial >= Mathf.Max(1, timerAds))
        {
            countInterstitial = 0;
            AdService.ShowInterstitial();
        }
    }

    /// <summary>
    /// The action runs only when the video was watched to the end.
    /// </summary>
    public void showVideoReward(Action action)
    {
        AdService.ShowRewardedVideo(watched =>
        {
            if (watched && action != null)
            {
                action();
            }
        });
    }
}
