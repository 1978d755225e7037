/*
 * Ad tests that build the scene, let half a second of play pass, then drive the ad manager: muting
 * around fullscreen ads, rewards reaching the continue listener, the rules for app-open ads,
 * revenue analytics, remote config values and the music setting. Each show call finishes its whole
 * display cycle before it returns. Each test therefore reads state that a listener captured during
 * the ad and compares it with the state right after the call. The GameTest base resets static
 * state, which is why listeners are added again after a Restart.
 */
using System;
using System.Collections.Generic;
using Firebase.Analytics;
using Firebase.RemoteConfig;
using QuariRen.Ads;
using QuariRen.Config;
using QuariRen.Example;
using QuariRen.Save;
using QuariRen.Stick;
using UnityEngine;
using Xunit;

namespace QuariRen.Tests
{
    public class AdsTests : GameTest
    {
        /// <summary>
        /// Lets start-up run for half a second before the shared ad manager is fetched.
        /// </summary>
        AAdManager Launch()
        {
            Scene.Build();
            Host.Run(0.5f);
            return AdManagerFactory.GetAdManager();
        }

        [Fact]
        public void AFullscreenAdMutesTheSoundUntilItIsHidden()
        {
            AAdManager ads = Launch();
            float volumeDuringAd = -1;
            bool musicMutedDuringAd = false;
            // The listener records the sound state while the ad is on screen; the asserts after
            // the show call then prove it was restored once the ad hid.
            EventDispatcher.AddListener<FullscreenAdsShownEvent>(() =>
            {
                volumeDuringAd = AudioListener.volume;
                musicMutedDuringAd = SoundController.instance.bgSoundSource.mute;
            });
            Assert.True(ads.ShowInterstitialAd());
            Assert.Equal(0f, volumeDuringAd);
            Assert.True(musicMutedDuringAd);
            Assert.Equal(1f, AudioListener.volume);
            Assert.False(SoundController.instance.bgSoundSource.mute);
        }

        [Fact]
        public void ARewardedAdsRewardReachesTheContinueListener()
        {
            AAdManager ads = Launch();
            var placements = new List<AdPlacement>();
            // The event argument carries the placement, so the list shows which placement paid out
            // and how often.
            ads.RewardedAdsContinue += (sender, e) => placements.Add((AdPlacement)e);
            Assert.True(ads.ShowAdsToContinue());
            Assert.Equal(AAdManager.VIEW_ADS_TO_CONTINUE, Assert.Single(placements).GetPlacementName());
            Assert.False(ads.ShowAdsToContinue());
        }

        [Fact]
        public void AppOpenAdsFollowTheirRules()
        {
            AAdManager ads = Launch();
            int shown = 0;
            MaxSdkCallbacks.AppOpen.OnAdDisplayedEvent += (unit, info) => shown++;

            // Resuming from a pause triggers an app-switch app-open ad, but on the first launch
            // the open count keeps it from showing.
            Host.ApplicationPause(false);
            Assert.Equal(0, shown); // remote config starts app-open ads from the second open
            GameManager.instance.userData.app_open_count = 2;
            ads.ShowAOAIfAvailable(AppOpenAdsMode.AppSwitch);
            Assert.Equal(0, shown); // the first open is skipped

            Restart(); // the second launch
            ads = Launch();
            // Restart puts the callback's static event back to its first value, so the counter has
            // to subscribe again.
            MaxSdkCallbacks.AppOpen.OnAdDisplayedEvent += (unit, info) => shown++;
            ads.ShowAOAIfAvailable(AppOpenAdsMode.FirstTime);
            Assert.Equal(0, shown); // a mode that the scene's Both leaves off
            Host.ApplicationPause(false);
            Assert.Equal(1, shown);

            Host.Run(0.1f);
            // An app-open request made from inside the interstitial's shown event is refused while
            // that ad is on screen.
            EventDispatcher.AddListener<FullscreenAdsShownEvent>(() => ads.ShowAOAIfAvailable(AppOpenAdsMode.AppSwitch));
            ads.ShowInterstitialAd();
            Assert.Equal(1, shown); // another fullscreen ad is showing

            // After the remove-ads purchase, app-open ads stay off.
            GameEvent.IAP.TriggerPurchasedProduct(GameConstant.REMOVE_ADS_PRODUCT_ID); // ads removed
            ads.ShowAOAIfAvailable(AppOpenAdsMode.AppSwitch);
            Assert.Equal(1, shown);
        }

        [Fact]
        public void RevenueLogsTheAnalyticsEventOnceTheDaysTotalReachesTheThreshold()
        {
            // Each impression reports 0.006. The banner alone stays below the threshold, and the
            // interstitial brings the day's total to 0.012, which is logged as one event, so the
            // threshold lies above 0.006 and at most 0.012.
            MaxSdk.StandInRevenue = 0.006;
            AAdManager ads = Launch();
            Assert.Empty(FirebaseAnalytics.Logged); // the banner's 0.006 is below the threshold
            ads.ShowInterstitialAd();
            Assert.Equal("ad_impression ad_revenue_1=0.012", Assert.Single(FirebaseAnalytics.Logged));
        }

        [Fact]
        public void RemoteConfigServesDefaultsUntilAFetchBringsValues()
        {
            RemoteConfigsManager config = RemoteConfigsManager.Instance;
            Assert.Equal(1, config.GetRateLevel());
            Assert.Equal(25, config.GetStartIntersTime());
            Assert.Equal(2.8f, config.GetLoadingTime());
            FirebaseRemoteConfig.ServerValues["star_android_rate_lv"] = 3;
            FirebaseRemoteConfig.ServerValues["star_loading_time"] = 1.5;
            // The server values set just above replace the defaults for those keys once this runs.
            config.InitFirebaseDefaultConfigs();
            Assert.Equal(3, config.GetRateLevel());
            Assert.Equal(1.5f, config.GetLoadingTime());
            Assert.Equal(5.8f, config.GetLongLoadingTime());
        }

        [Fact]
        public void MusicFollowsTheMusicSettingNotVibration()
        {
            // Vibration is on and music is off, to show that the background track follows only the
            // music setting.
            SectionSettings.MusicEnable = false;
            SectionSettings.VibrateEnable = true;
            Launch();
            Assert.False(SoundController.instance.bgSoundSource.isPlaying);
            SectionSettings.MusicEnable = true;
            SoundController.instance.PlayBgCustomEpisode(0);
            Assert.True(SoundController.instance.bgSoundSource.isPlaying);
        }
    }
}
