// Stand-in for the AppLovin MAX SDK: no network; ads load one frame after asked and show at once.
using System;
using System.Collections.Generic;
using UnityEngine;

public class MaxSdk : MaxSdkBase
{
    public static double StandInRevenue = 0.01;
    public static bool FailLoads;
    private static bool initialized;
    private static readonly HashSet<string> loading = new HashSet<string>(), loaded = new HashSet<string>();

    internal sealed class Format
    {
        public string Name;
        public Action<string, AdInfo> Loaded, Displayed, Revenue, Hidden;
        public Action<string, ErrorInfo> LoadFailed;
        public Action<string, ErrorInfo, AdInfo> DisplayFailed;
        public Action<string, Reward, AdInfo> Rewarded;
    }

    public static void SetSdkKey(string sdkKey)
    {
    }

    public static void SetUserId(string userId)
    {
    }

    public static void InitializeSdk()
    {
        Host.NextFrame(() =>
        {
            initialized = true;
            MaxSdkCallbacks.SdkInitialized();
        });
    }

    /// <summary>
    /// Always false here, whatever the game has set; MAX reports the consent value that was set on
    /// it.
    /// </summary>
    public static bool HasUserConsent() => false;

    public static bool IsInitialized() => initialized;

    public static bool IsInterstitialReady(string adUnitId) => loaded.Contains(adUnitId);

    public static void LoadInterstitial(string adUnitId) => Load(adUnitId, MaxSdkCallbacks.Interstitial.Format);

    public static void ShowInterstitial(string adUnitId) => Show(adUnitId, MaxSdkCallbacks.Interstitial.Format);

    public static bool IsRewardedAdReady(string adUnitId) => loaded.Contains(adUnitId);

    public static bool IsAppOpenAdReady(string adUnitId) => loaded.Contains(adUnitId);

    public static void LoadRewardedAd(string adUnitId) => Load(adUnitId, MaxSdkCallbacks.Rewarded.Format);

    public static void ShowRewardedAd(string adUnitId) => Show(adUnitId, MaxSdkCallbacks.Rewarded.Format);

    public static void LoadAppOpenAd(string adUnitId) => Load(adUnitId, MaxSdkCallbacks.AppOpen.Format);

    public static void ShowAppOpenAd(string adUnitId) => Show(adUnitId, MaxSdkCallbacks.AppOpen.Format);

    public static void CreateBanner(string adUnitId, BannerPosition position) => LoadBanner(adUnitId);

    public static void SetBannerExtraParameter(string adUnitId, string key, string value)
    {
    }

    public static void SetBannerBackgroundColor(string adUnitId, Color color)
    {
    }

    public static void LoadBanner(string adUnitId) => Load(adUnitId, MaxSdkCallbacks.Banner.Format);

    public static void ShowBanner(string adUnitId)
    {
        Debug.Log("[MAX] banner shown");
        if (loaded.Contains(adUnitId))
        {
            MaxSdkCallbacks.Banner.Format.Revenue(adUnitId, Info(adUnitId));
        }
    }

    public static void HideBanner(string adUnitId) => Debug.Log("[MAX] banner hidden");

    private static AdInfo Info(string adUnitId) => new AdInfo { AdUnitIdentifier = adUnitId, NetworkName = "StandIn", Revenue = StandInRevenue };

    private static void Load(string adUnitId, Format f)
    {
        if (!loading.Add(adUnitId)) return;
        Host.NextFrame(() =>
        {
            loading.Remove(adUnitId);
            if (FailLoads)
            {
                f.LoadFailed(adUnitId, new ErrorInfo { Code = 204, Message = "No fill (stand-in FailLoads)" });
                return;
            }
            loaded.Add(adUnitId);
            f.Loaded(adUnitId, Info(adUnitId));
        });
    }

    /// <summary>
    /// Every callback of a show runs at once inside this call, in the order displayed, revenue,
    /// reward (rewarded ads only), hidden; in MAX they arrive later, as the ad is seen and closed,
    /// and a reward comes only when the user has earned it.
    /// </summary>
    private static void Show(string adUnitId, Format f)
    {
        AdInfo info = Info(adUnitId);
        if (!loaded.Remove(adUnitId))
        {
            f.DisplayFailed(adUnitId, new ErrorInfo { Code = -1, Message = "Ad not ready" }, info);
            return;
        }
        Debug.Log("[MAX] " + f.Name + " shown");
        f.Displayed(adUnitId, info);
        f.Revenue(adUnitId, info);
        f.Rewarded?.Invoke(adUnitId, new Reward { Label = "reward", Amount = 1 }, info);
        f.Hidden(adUnitId, info);
    }
}
