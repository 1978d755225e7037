/*
 * Wraps the AppLovin MAX SDK behind the AAdManager contract for interstitial, rewarded, banner and
 * app open ads. Init registers a handler for SDK start-up, and only when that fires are the
 * per-format SDK callbacks attached and the first app open ad requested. Fullscreen show and hide
 * callbacks keep a shared flag that stops an app open ad from appearing over an interstitial or
 * rewarded ad, and they forward the change through EventDispatcher. Failed loads retry with a
 * doubling delay scheduled through DOTween, and every revenue callback feeds one daily-total
 * helper on MaxManager before maybe sending an analytics event.
 */
using DG.Tweening;
using QuariRen.Config;
using QuariRen.Save;
using QuariRen.Stick;
using System;
using UnityEngine;

namespace QuariRen.Ads
{
    /// <summary>
    /// Public overrides are the entry points the game calls; the private handlers run only after
    /// the matching SDK callbacks are attached during initialization.
    /// </summary>
    public class MaxAdManager : AAdManager
    {
        /// <summary>
        /// Each ad unit id below is passed unchanged to every MaxSdk call for its ad format, so a
        /// given format always uses one unit.
        /// </summary>
        private const string MAX_SDK_KEY = "YOUR_MAX_SDK_KEY";
        private const string MAX_INTERSTITIAL_AD_UNIT_ID = "YOUR_INTERSTITIAL_AD_UNIT_ID";
        private const string MAX_REWARDED_AD_UNIT_ID = "YOUR_REWARDED_AD_UNIT_ID";

        private const string MAX_BANNER_AD_UNIT_ID = "YOUR_BANNER_AD_UNIT_ID";

        private const string MAX_APP_OPEN_AD_UNIT_ID = "YOUR_APP_OPEN_AD_UNIT_ID";

        private const string AD_IMPRESSION = "ad_impression";
        private const string AD_REVENUE_1 = "ad_revenue_1";

        /// <summary>
        /// When false, DisplayBannerAd returns without showing, including the automatic show that
        /// follows a banner load.
        /// </summary>
        public bool isShowBanner = true;

        /// <summary>
        /// Count of consecutive failed loads per format, used as the exponent of the retry delay
        /// and reset to 0 on the next successful load.
        /// </summary>
        private int intersRetryAttempt;
        private int rewardedRetryAttempt;
        private string currentRewardedPlacement;

        private bool hasLoadedBanner;
        /// <summary>
        /// Set when an app open ad is displayed and cleared when it is hidden or when an
        /// interstitial is displayed or dismissed; while true, ShouldShowAOA refuses to show
        /// another.
        /// </summary>
        private bool isShowingAppOpenAd;
        /// <summary>
        /// Tracks only interstitial and rewarded ads, through OnAdsShown and OnAdsHidden; app open
        /// ads do not touch it.
        /// </summary>
        private bool otherFullscreenAdShowing;

        private FullscreenAdsShownEvent adsShownEvent;
        private FullscreenAdsHiddenEvent adsHiddenEvent;
        private BannerLoadedEvent bannerLoadedEvent;
        private IntersShowCompletedEvent intersCompletedEvent;

        public override void Init(bool isProductionMode)
        {
            // The handler is attached before InitializeSdk is called so the start-up notification
            // cannot arrive before anything is listening.
            MaxSdkCallbacks.OnSdkInitializedEvent += (MaxSdkBase.SdkConfiguration sdkConfiguration) =>
            {
                // All per-format callbacks are attached here rather than in Init, so no ad event
                // is handled before the SDK reports it is initialized.
                InitializeInterstitialAds();
                InitializeRewardedAds();
                InitializeBannerAds();
                InitializeAppOpenAds();

                Debug.Log("@@@@@@@ MAX initialized: " + IsInitialized());
            };

            MaxSdk.SetSdkKey(MAX_SDK_KEY);
            MaxSdk.SetUserId("USER_ID");
            MaxSdk.InitializeSdk();
        }

        public override bool HasUserConsent()
        {
            return MaxSdk.HasUserConsent();
        }

        public override bool IsInitialized()
        {
            return MaxSdk.IsInitialized();
        }

        private void InitializeInterstitialAds()
        {
            // Attach callback
            MaxSdkCallbacks.Interstitial.OnAdLoadedEvent += OnInterstitialLoadedEvent;
            MaxSdkCallbacks.Interstitial.OnAdLoadFailedEvent += OnInterstitialLoadFailedEvent;
            MaxSdkCallbacks.Interstitial.OnAdDisplayFailedEvent += InterstitialFailedToDisplayEvent;
            MaxSdkCallbacks.Interstitial.OnAdHiddenEvent += OnInterstitialDismissedEvent;
            MaxSdkCallbacks.Interstitial.OnAdDisplayedEvent += OnInterstitialAdDisplayed;
            MaxSdkCallbacks.Interstitial.OnAdRevenuePaidEvent += OnInterstitialRevenuePaidEvent;
        }

        public override bool IsInterstitialAdAvailable()
        {
            return MaxSdk.IsInterstitialReady(MAX_INTERSTITIAL_AD_UNIT_ID);
        }

        public override void LoadInterstitialAd()
        {
            MaxSdk.LoadInterstitial(MAX_INTERSTITIAL_AD_UNIT_ID);
        }

        public override bool ShowInterstitialAd()
        {
            // Returns false without requesting a load when the enabled flag is off or no ad is
            // ready; callers must reload themselves or wait for the dismiss or retry paths.
            bool isReady = inters_enabled && MaxSdk.IsInterstitialReady(MAX_INTERSTITIAL_AD_UNIT_ID);
            if (isReady)
            {
                MaxSdk.ShowInterstitial(MAX_INTERSTITIAL_AD_UNIT_ID);
            }

            return isReady;
        }

        private void OnInterstitialLoadedEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
        {
            // Interstitial ad is ready to be shown. MaxSdk.IsInterstitialReady(adUnitId) will now return 'true'
            this.intersRetryAttempt = 0;

            Debug.Log(string.Format("@@@@@@@ Interstitial ad loaded with network: {0}", adInfo.NetworkName));
        }

        private void OnInterstitialLoadFailedEvent(string adUnitId, MaxSdkBase.ErrorInfo errorInf)
        {
            // Interstitial ad failed to load. We recommend retrying with exponentially higher delays up to a maximum delay (in this case 64 seconds).
            ++this.intersRetryAttempt;
            // Delay is 2 raised to the attempt count with the exponent capped at 6: attempt 1
            // waits 2 s, attempt 3 waits 8 s, and attempt 7 or later stays at 64 s.
            float retryDelay = (float)Math.Pow(2, Math.Min(6, this.intersRetryAttempt));

            Debug.Log(string.Format("@@@@@@@ Interstitial ad failed to load with error code: {0} ::: {1} ::: {2}", errorInf.Code, errorInf.Message, retryDelay));

            // The retry is a DOTween delayed call, so it depends on DOTween running; each failure
            // schedules exactly one further load.
            DOVirtual.DelayedCall(retryDelay, LoadInterstitialAd);
        }

        private void InterstitialFailedToDisplayEvent(string adUnitId, MaxSdkBase.ErrorInfo errorInfo, MaxSdkBase.AdInfo adInfo)
        {
            // Interstitial ad failed to display. We recommend loading the next ad
            this.LoadInterstitialAd();

            Debug.Log("@@@@@@@ Interstitial ad failed to display");
        }

        private void OnInterstitialDismissedEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
        {
            Debug.Log("@@@@@@@ Interstitial ad dismissed");

            // Clearing the fullscreen flag before raising the closed events lets listeners that
            // react to closing show an app open ad straight away.
            isShowingAppOpenAd = false;
            this.LoadInterstitialAd();
            OnAdsHidden();
            OnInterstitialAdClosed(EventArgs.Empty);

            // The completion callback is one-shot: it is cleared after running, so a later
            // dismissal does not call it again unless it is assigned anew.
            if (this.intersCompletedEvent != null)
            {
                this.intersCompletedEvent();
                this.intersCompletedEvent = null;
            }
        }

        private void OnInterstitialAdDisplayed(string adUnitId, MaxSdkBase.AdInfo adInfo)
        {
            Debug.Log("@@@@@@@ Interstitial ad displayed");

            isShowingAppOpenAd = false;
            OnAdsShown();
        }

        private void OnInterstitialRevenuePaidEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
        {
            // The daily-total helper is called before PlayerPrefs is read, so anything it stores
            // under TOTAL_VALUE_IN_A_DAY is already counted by the threshold check below.
            var calculatedTaskValue = MaxManager.Instance.TotalValueInADayCalculate(adInfo.NetworkName, adInfo.Revenue);

            // The analytics event fires only once the stored daily value reaches MaxManager's
            // threshold; below it, revenue is recorded by the helper but nothing is sent.
            if (PlayerPrefs.GetInt(PlayerPrefsKey.TOTAL_VALUE_IN_A_DAY) >= MaxManager.Instance.ANALYTIC_DATA_VALUE)
            {
                // Calculate the estimated revenue that the sent ad displayed
                MaxManager.Instance.TriggerAnalyticsEvent(AD_IMPRESSION, AD_REVENUE_1, calculatedTaskValue);
            }
        }

        private void InitializeRewardedAds()
        {
            // Attach callback
            MaxSdkCallbacks.Rewarded.OnAdLoadedEvent += OnRewardedAdLoadedEvent;
            MaxSdkCallbacks.Rewarded.OnAdLoadFailedEvent += OnRewardedAdLoadFailedEvent;
            MaxSdkCallbacks.Rewarded.OnAdDisplayFailedEvent += OnRewardedAdFailedToDisplayEvent;
            MaxSdkCallbacks.Rewarded.OnAdDisplayedEvent += OnRewardedAdDisplayedEvent;
            MaxSdkCallbacks.Rewarded.OnAdClickedEvent += OnRewardedAdClickedEvent;
            MaxSdkCallbacks.Rewarded.OnAdHiddenEvent += OnRewardedAdDismissedEvent;
            MaxSdkCallbacks.Rewarded.OnAdReceivedRewardEvent += OnRewardedAdReceivedRewardEvent;
            MaxSdkCallbacks.Rewarded.OnAdRevenuePaidEvent += OnRewardedAdRevenuePaidEvent;
        }

        public override bool IsRewardedVideoAvailable()
        {
            return MaxSdk.IsRewardedAdReady(MAX_REWARDED_AD_UNIT_ID);
        }

        public override void LoadRewardedVideoAd()
        {
            MaxSdk.LoadRewardedAd(MAX_REWARDED_AD_UNIT_ID);
        }

        public override bool ShowAdsToContinue()
        {
            // Same gate as ShowInterstitialAd, using the rewarded enabled flag; false means no ad
            // was shown and no reward callback will follow.
            bool isReady = rewarded_enabled && MaxSdk.IsRewardedAdReady(MAX_REWARDED_AD_UNIT_ID);
            if (isReady)
            {
                MaxSdk.ShowRewardedAd(MAX_REWARDED_AD_UNIT_ID);
            }

            return isReady;
        }

        private void OnRewardedAdLoadedEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
        {
            // Rewarded ad is ready to be shown. MaxSdk.IsRewardedAdReady(adUnitId) will now return 'true'
            this.rewardedRetryAttempt = 0;

            Debug.Log("@@@@@@@ Rewarded ad loaded");
            // Listeners are notified on every successful load, including the reload that follows
            // each dismissal.
            OnRewardedAdReady(EventArgs.Empty);
        }

        private void OnRewardedAdLoadFailedEvent(string adUnitId, MaxSdkBase.ErrorInfo errorInfo)
        {
            // Rewarded ad failed to load. We recommend retrying with exponentially higher delays up to a maximum delay (in this case 64 seconds).
            ++this.rewardedRetryAttempt;
            // Uses the same capped doubling as interstitials, with its own counter, so the two
            // formats back off independently.
            float retryDelay = (float)Math.Pow(2, Math.Min(6, this.rewardedRetryAttempt));

            Debug.Log(string.Format("@@@@@@@ Rewarded ad failed to load with error code: {0} ::: {1} ::: {2}", errorInfo.Code, errorInfo.Message, retryDelay));

            DOVirtual.DelayedCall(retryDelay, LoadRewardedVideoAd);
        }

        private void OnRewardedAdFailedToDisplayEvent(string adUnitId, MaxSdkBase.ErrorInfo errorInfo, MaxSdkBase.AdInfo adInfo)
        {
            // Rewarded ad failed to display. We recommend loading the next ad
            LoadRewardedVideoAd();

            Debug.Log(string.Format("@@@@@@@ Rewarded ad failed to display : {0}", errorInfo.Code));
            // Raised after a reload has already been requested, so a listener can offer the ad
            // again once the new load completes.
            OnRewardedAdShowFailed(EventArgs.Empty);
        }

        private void OnRewardedAdDisplayedEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
        {
            Debug.Log("@@@@@@@ OnRewardedAdDisplayedEvent");
            OnAdsShown();
        }

        private void OnRewardedAdClickedEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
        {
            Debug.Log("@@@@@@@ OnRewardedAdClickedEvent");
        }

        private void OnRewardedAdDismissedEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
        {
            // Rewarded ad is hidden. Pre-load the next ad.
            this.LoadRewardedVideoAd();

            Debug.Log(string.Format("@@@@@@@ OnRewardedAdDismissedEvent"));

            OnAdsHidden();
            // Dismissal carries no reward; the reward reaches the game only through
            // OnRewardedAdReceivedRewardEvent.
            OnRewardedAdDismissed(EventArgs.Empty);
        }

        private void OnRewardedAdReceivedRewardEvent(string adUnitId, MaxSdkBase.Reward reward, MaxSdkBase.AdInfo adInfo)
        {
            // The rewarded ad displayed and the user should receive the reward.
            OnRewardedAdsContinue(new AdPlacement(VIEW_ADS_TO_CONTINUE, reward.Label, reward.Amount));
        }

        private void OnRewardedAdRevenuePaidEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
        {
            var calculatedTaskValue = MaxManager.Instance.TotalValueInADayCalculate(adInfo.NetworkName, adInfo.Revenue);

            if (PlayerPrefs.GetInt(PlayerPrefsKey.TOTAL_VALUE_IN_A_DAY) >= MaxManager.Instance.ANALYTIC_DATA_VALUE)
            {
                // Calculate the estimated revenue that the sent ad displayed
                MaxManager.Instance.TriggerAnalyticsEvent(AD_IMPRESSION, AD_REVENUE_1, calculatedTaskValue);
            }
        }

        /// <summary>
        /// Attaches callbacks only; the banner is not created or requested until LoadBannerAd is
        /// called.
        /// </summary>
        public void InitializeBannerAds()
        {
            MaxSdkCallbacks.Banner.OnAdLoadFailedEvent += OnBannerAdLoadFailedEvent;
            MaxSdkCallbacks.Banner.OnAdLoadedEvent += OnBannerAdLoadedEvent;
            MaxSdkCallbacks.Banner.OnAdRevenuePaidEvent += OnBannerAdRevenuePaidEvent;
        }

        private void OnBannerAdLoadFailedEvent(string adUnitId, MaxSdkBase.ErrorInfo errorInfo)
        {
            Debug.Log("@@@@@@@ BANNER FAILED : " + errorInfo.Code);
        }

        private void OnBannerAdLoadedEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
        {
            // A successful load shows the banner immediately, subject to the premium and
            // isShowBanner checks in DisplayBannerAd, and nothing in this class sets the loaded
            // flag back to false.
            hasLoadedBanner = true;
            DisplayBannerAd();
            EventDispatcher.GetEvent<BannerLoadedEvent>()?.Invoke();
        }

        private void OnBannerAdRevenuePaidEvent(string adUnitId, MaxSdkBase.AdInfo adInfo)
        {
            var calculatedTaskValue = MaxManager.Instance.TotalValueInADayCalculate(adInfo.NetworkName, adInfo.Revenue);

            if (PlayerPrefs.GetInt(PlayerPrefsKey.TOTAL_VALUE_IN_A_DAY) >= MaxManager.Instance.ANALYTIC_DATA_VALUE)
            {
                // Calculate the estimated revenue that the sent ad displayed
                MaxManager.Instance.TriggerAnalyticsEvent(AD_IMPRESSION, AD_REVENUE_1, calculatedTaskValue);
            }
        }

        public override void LoadBannerAd()
        {
            // The banner must be created and configured (bottom centre, adaptive, black
            // background) before LoadBanner is requested for the same unit id.
            MaxSdk.CreateBanner(MAX_BANNER_AD_UNIT_ID, MaxSdkBase.BannerPosition.BottomCenter);
            MaxSdk.SetBannerExtraParameter(MAX_BANNER_AD_UNIT_ID, "adaptive_banner", "true");
            MaxSdk.SetBannerBackgroundColor(MAX_BANNER_AD_UNIT_ID, Color.black);
            MaxSdk.LoadBanner(MAX_BANNER_AD_UNIT_ID);
        }

        public override void DisplayBannerAd()
        {
            // Premium users and a false isShowBanner skip both the show and the one-shot callback
            // below.
            if (IsPremium() || !isShowBanner) return;

            MaxSdk.ShowBanner(MAX_BANNER_AD_UNIT_ID);

            // Like the interstitial completion callback, this one runs at most once per assignment
            // and is cleared afterwards.
            if (bannerLoadedEvent != null)
            {
                bannerLoadedEvent();
                bannerLoadedEvent = null;
            }
        }

        public override void HideBannerAd()
        {
            MaxSdk.HideBanner(MAX_BANNER_AD_UNIT_ID);
        }

        public override Rect GetBannerLayout()
        {
            return new Rect();
        }

        public override bool IsBannerAvailable()
        {
            return hasLoadedBanner;
        }


        private void InitializeAppOpenAds()
        {
            // App Open Ads are usually displayed when the user is waiting for your app to load, so we preload one.
            LoadAppOpenAd();

            MaxSdkCallbacks.AppOpen.OnAdDisplayFailedEvent += OnAppOpenAdDisplayFailed;
            MaxSdkCallbacks.AppOpen.OnAdDisplayedEvent += OnAppOpenAdDisplayed;
            MaxSdkCallbacks.AppOpen.OnAdLoadFailedEvent += OnAppOpenAdLoadFailed;
            MaxSdkCallbacks.AppOpen.OnAdHiddenEvent += OnAppOpenAdHidden;
            MaxSdkCallbacks.AppOpen.OnAdLoadedEvent += OnAppOpenAdLoaded;
            MaxSdkCallbacks.AppOpen.OnAdRevenuePaidEvent += OnAppOpenAdRevenuePaid;
        }

        public override void LoadAppOpenAd()
        {
            MaxSdk.LoadAppOpenAd(MAX_APP_OPEN_AD_UNIT_ID);
        }

        public override void ShowAOAIfAvailable(AppOpenAdsMode mode)
        {
            // Premium users get neither a show nor a reload from this call.
            if (IsPremium()) return;

            if (ShouldShowAOA(mode))
            {
                MaxSdk.ShowAppOpenAd(MAX_APP_OPEN_AD_UNIT_ID);
            }
            else
            {
                // Any refusal by ShouldShowAOA leads to a new load request, so a later call has a
                // ready ad.
                LoadAppOpenAd();
            }
        }

        /// <summary>
        /// Checks run in order and the first failing one returns false: mode enabled, remote start
        /// threshold, app open ad already showing, ad ready, first-time skip, then another
        /// fullscreen ad showing.
        /// </summary>
        private bool ShouldShowAOA(AppOpenAdsMode mode)
        {
            if (!IsSupportMode(mode)) return false;

            if (!IsRemoteConfigKeyForAOAEnabled())
            {
                Debug.Log("@@@@@@@ Remote config for AD is BLOCKED ::: " + mode);
                return false;
            }

            if (isShowingAppOpenAd)
            {
                Debug.Log("@@@@@@@ AD is Tracking by Start Normal ::: " + mode);
                return false;
            }

            if (IsAppOpenAdAvailable() == false)
            {
                Debug.Log("@@@@@@@ OPEN API IS NOT READY ::: " + mode);
                return false;
            }

            // Skips only when the FirstTime mode is not enabled and MaxManager still marks this as
            // the first app open.
            if (IsSkipFirstTimeOpenApp() && MaxManager.Instance.hasOpenAppFirstTime)
            {
                Debug.Log("@@@@@@@ Skip First Time Open App ::: " + mode);
                return false;
            }

            if (otherFullscreenAdShowing)
            {
                Debug.Log("@@@@@@@ Other Fullscreen Ad is Showing ::: " + mode);
                return false;
            }

            return true;
        }

        private bool IsSupportMode(AppOpenAdsMode mode)
        {
            // Each mode is checked against the configured AOAMode; only the mode passed in can
            // fail here, and a mode matching none of the three checks passes.
            bool isSupportedNormalStart = IsAppOpenAdsModeEnabled(AppOpenAdsMode.CoolStarts);
            if (!isSupportedNormalStart && mode.Equals(AppOpenAdsMode.CoolStarts))
            {
                Debug.Log("@@@@@@@ App Open Ad is OFF for mode Normal Start");
                return false;
            }

            bool isSupportedResumeApp = IsAppOpenAdsModeEnabled(AppOpenAdsMode.AppSwitch);
            if (!isSupportedResumeApp && mode.Equals(AppOpenAdsMode.AppSwitch))
            {
                Debug.Log("@@@@@@@ App Open Ad is OFF for mode Resume App");

                return false;
            }

            bool isSupportedFirstTime = IsAppOpenAdsModeEnabled(AppOpenAdsMode.FirstTime);
            if (!isSupportedFirstTime && mode.Equals(AppOpenAdsMode.FirstTime))
            {
                Debug.Log("@@@@@@@ App Open Ad is OFF for mode First Time");

                return false;
            }

            return true;
        }

        private void OnAppOpenAdDisplayFailed(string adUnitId, MaxSdkBase.ErrorInfo errorInfo, MaxSdkBase.AdInfo adInfo)
        {
            // A failed first show ends the first-open state and requests an interstitial straight
            // away in place of the app open ad.
            MaxManager.Instance.hasOpenAppFirstTime = false;

            MaxSdk.LoadInterstitial(MAX_INTERSTITIAL_AD_UNIT_ID);
        }

        private void OnAppOpenAdDisplayed(string adUnitId, MaxSdkBase.AdInfo adInfo)
        {
            Debug.Log("@@@ App Open ad displayed");
            isShowingAppOpenAd = true;
        }

        private void OnAppOpenAdLoadFailed(string adUnitId, MaxSdkBase.ErrorInfo errorInfo)
        {
            Debug.Log("@@@ App Open ad load failed");
        }

        private void OnAppOpenAdHidden(string adUnitId, MaxSdkBase.AdInfo adInfo)
        {
            isShowingAppOpenAd = false;
            // A new app open ad is requested on every hide so the next resume or start has one
            // ready.
            LoadAppOpenAd();

            // After the first-open app open ad closes, the first-open flag is cleared and an
            // interstitial is requested; later hides only reload the app open ad.
            if (MaxManager.Instance.hasOpenAppFirstTime)
            {
                MaxManager.Instance.hasOpenAppFirstTime = false;
                MaxSdk.LoadInterstitial(MAX_INTERSTITIAL_AD_UNIT_ID);
            }
        }

        private void OnAppOpenAdLoaded(string adUnitId, MaxSdkBase.AdInfo adInfo)
        {
            Debug.Log("@@@ App Open ad is ready for you to show.");
        }

        private void OnAppOpenAdRevenuePaid(string adUnitId, MaxSdkBase.AdInfo adInfo)
        {
            var calculatedTaskValue = MaxManager.Instance.TotalValueInADayCalculate(adInfo.NetworkName, adInfo.Revenue);

            if (PlayerPrefs.GetInt(PlayerPrefsKey.TOTAL_VALUE_IN_A_DAY) >= MaxManager.Instance.ANALYTIC_DATA_VALUE)
            {
                // Calculate the estimated revenue that the sent ad displayed
                MaxManager.Instance.TriggerAnalyticsEvent(AD_IMPRESSION, AD_REVENUE_1, calculatedTaskValue);
            }
        }

        private void OnAdsShown()
        {
            // Setting the flag before dispatching lets listeners that call ShouldShowAOA see that
            // a fullscreen ad is up.
            otherFullscreenAdShowing = true;
            EventDispatcher.GetEvent<FullscreenAdsShownEvent>()?.Invoke();
        }

        private void OnAdsHidden()
        {
            otherFullscreenAdShowing = false;
            EventDispatcher.GetEvent<FullscreenAdsHiddenEvent>()?.Invoke();
        }

        private bool IsRemoteConfigKeyForAOAEnabled()
        {
            // App open ads unlock once the game's app open count reaches the remote start value:
            // with a start of 3, a count of 2 is blocked and 3 is allowed.
            return GameManager.instance.GetAppOpenCount() >= RemoteConfigsManager.Instance.GetAppOpenAdStart();
        }

        private bool IsAppOpenAdAvailable()
        {
            return MaxSdk.IsAppOpenAdReady(MAX_APP_OPEN_AD_UNIT_ID);
        }

        private bool IsSkipFirstTimeOpenApp()
        {
            // True whenever FirstTime is not the configured mode, since the Both setting excludes
            // FirstTime.
            return !IsAppOpenAdsModeEnabled(AppOpenAdsMode.FirstTime);
        }

        private bool IsAppOpenAdsModeEnabled(AppOpenAdsMode mode)
        {
            AppOpenAdsMode enabled = GameManager.instance.AOAMode;
            // An exact match enables a mode, and Both also enables CoolStarts and AppSwitch but
            // never FirstTime: with AOAMode set to Both, AppSwitch gives true and FirstTime gives
            // false.
            return enabled == mode || (enabled == AppOpenAdsMode.Both && mode != AppOpenAdsMode.FirstTime);
        }
    }
}
