// Stand-in for the AppLovin MAX SDK: the static callback events, raised by MaxSdk's stand-in.
using System;

public static class MaxSdkCallbacks
{
    public static event Action<MaxSdkBase.SdkConfiguration> OnSdkInitializedEvent;

    internal static void SdkInitialized() => OnSdkInitializedEvent?.Invoke(new MaxSdkBase.SdkConfiguration());

    public static class Interstitial
    {
        public static event Action<string, MaxSdkBase.AdInfo> OnAdLoadedEvent, OnAdDisplayedEvent, OnAdHiddenEvent, OnAdRevenuePaidEvent;
        public static event Action<string, MaxSdkBase.ErrorInfo> OnAdLoadFailedEvent;
        public static event Action<string, MaxSdkBase.ErrorInfo, MaxSdkBase.AdInfo> OnAdDisplayFailedEvent;

        internal static readonly MaxSdk.Format Format = new MaxSdk.Format
        {
            Name = "interstitial",
            Loaded = (u, i) => OnAdLoadedEvent?.Invoke(u, i),
            LoadFailed = (u, e) => OnAdLoadFailedEvent?.Invoke(u, e),
            Displayed = (u, i) => OnAdDisplayedEvent?.Invoke(u, i),
            DisplayFailed = (u, e, i) => OnAdDisplayFailedEvent?.Invoke(u, e, i),
            Revenue = (u, i) => OnAdRevenuePaidEvent?.Invoke(u, i),
            Hidden = (u, i) => OnAdHiddenEvent?.Invoke(u, i)
        };
    }

    public static class Rewarded
    {
        /// <summary>
        /// OnAdClickedEvent is declared but never raised in this stub, as no ad can be tapped; in
        /// MAX it fires when the user taps the rewarded ad.
        /// </summary>
        public static event Action<string, MaxSdkBase.AdInfo> OnAdLoadedEvent, OnAdDisplayedEvent, OnAdClickedEvent, OnAdHiddenEvent, OnAdRevenuePaidEvent;
        public static event Action<string, MaxSdkBase.ErrorInfo> OnAdLoadFailedEvent;
        public static event Action<string, MaxSdkBase.ErrorInfo, MaxSdkBase.AdInfo> OnAdDisplayFailedEvent;
        public static event Action<string, MaxSdkBase.Reward, MaxSdkBase.AdInfo> OnAdReceivedRewardEvent;

        internal static readonly MaxSdk.Format Format = new MaxSdk.Format
        {
            Name = "rewarded",
            Loaded = (u, i) => OnAdLoadedEvent?.Invoke(u, i),
            LoadFailed = (u, e) => OnAdLoadFailedEvent?.Invoke(u, e),
            Displayed = (u, i) => OnAdDisplayedEvent?.Invoke(u, i),
            DisplayFailed = (u, e, i) => OnAdDisplayFailedEvent?.Invoke(u, e, i),
            Revenue = (u, i) => OnAdRevenuePaidEvent?.Invoke(u, i),
            Rewarded = (u, r, i) => OnAdReceivedRewardEvent?.Invoke(u, r, i),
            Hidden = (u, i) => OnAdHiddenEvent?.Invoke(u, i)
        };
    }

    /// <summary>
    /// Banners raise only loaded, load-failed and revenue events here, revenue once per ShowBanner
    /// of a loaded unit; MAX banners also raise click, expand and collapse events.
    /// </summary>
    public static class Banner
    {
        public static event Action<string, MaxSdkBase.AdInfo> OnAdLoadedEvent, OnAdRevenuePaidEvent;
        public static event Action<string, MaxSdkBase.ErrorInfo> OnAdLoadFailedEvent;

        internal static readonly MaxSdk.Format Format = new MaxSdk.Format
        {
            Name = "banner",
            Loaded = (u, i) => OnAdLoadedEvent?.Invoke(u, i),
            LoadFailed = (u, e) => OnAdLoadFailedEvent?.Invoke(u, e),
            Revenue = (u, i) => OnAdRevenuePaidEvent?.Invoke(u, i)
        };
    }

    public static class AppOpen
    {
        public static event Action<string, MaxSdkBase.AdInfo> OnAdLoadedEvent, OnAdDisplayedEvent, OnAdHiddenEvent, OnAdRevenuePaidEvent;
        public static event Action<string, MaxSdkBase.ErrorInfo> OnAdLoadFailedEvent;
        public static event Action<string, MaxSdkBase.ErrorInfo, MaxSdkBase.AdInfo> OnAdDisplayFailedEvent;

        internal static readonly MaxSdk.Format Format = new MaxSdk.Format
        {
            Name = "app open",
            Loaded = (u, i) => OnAdLoadedEvent?.Invoke(u, i),
            LoadFailed = (u, e) => OnAdLoadFailedEvent?.Invoke(u, e),
            Displayed = (u, i) => OnAdDisplayedEvent?.Invoke(u, i),
            DisplayFailed = (u, e, i) => OnAdDisplayFailedEvent?.Invoke(u, e, i),
            Revenue = (u, i) => OnAdRevenuePaidEvent?.Invoke(u, i),
            Hidden = (u, i) => OnAdHiddenEvent?.Invoke(u, i)
        };
    }
}
