/*
 * Reads platform-specific tuning numbers from Firebase Remote Config into fields that the getters
 * return. The first access to Instance creates the object and registers the in-code defaults. Once
 * that completes, the fields are filled from the defaults and a fetch is started; after the fetch
 * ends, the served values are activated and read again. Every continuation runs through
 * ContinueWithOnMainThread, so the fields are written on the Unity main thread. Until the defaults
 * task completes, every getter returns zero, the fields' initial value.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Firebase.Extensions;
using Firebase.RemoteConfig;
using UnityEngine;

namespace QuariRen.Config
{
    public class RemoteConfigsManager
    {
        // Static fields.
        private static RemoteConfigsManager instance;
        public static RemoteConfigsManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RemoteConfigsManager();
                    // Init starts asynchronous work and returns at once, so the instance handed
                    // back may still hold zeros.
                    instance.InitFirebaseDefaultConfigs();
                }
                return instance;
            }
        }

        // Const fields.
        private const string AndroidRateLevelKey = "star_android_rate_lv";
        private const string IOSRateLevelKey = "star_ios_rate_lv";
        private const string IOSTimeStartIntersKey = "star_ios_time_start_inters";
        private const string IOSTimeStepIntersKey = "star_ios_time_step_inters";
        private const string AndroidTimeStartIntersKey = "star_and_time_start_inters";
        private const string AndroidTimeStepIntersKey = "star_and_time_step_inters";
        private const string AppOpenAdStartKey = "star_app_open_ad_start";
        private const string LoadingTimeKey = "star_loading_time";
        private const string LongLoadingTimeKey = "star_long_loading_time";
        private const int AndroidRateLevelValue = 1;
        private const int IOSRateLevelValue = 5;
        private const int IOSTimeStartIntersValue = 40;
        private const int IOSTimeStepIntersValue = 40;
        private const int AndroidTimeStartIntersValue = 25;
        private const int AndroidTimeStepIntersValue = 25;
        private const int AppOpenAdStartValue = 2;
        private const float LoadingTimeValue = 2.8f;
        private const float LongLoadingTimeValue = 5.8f;

        // Fields
        private int rateLevel;
        private int startIntersTime;
        private int stepIntersTime;
        private int aOAStart;
        private float loadingTime;
        private float longLoadingTime;

        // Methods

        public void InitFirebaseDefaultConfigs()
        {
            // Rate level and the interstitial times have a separate key for each platform, while
            // the app-open and loading keys are shared.
            var defaults = new Dictionary<string, object>
            {
                { AndroidRateLevelKey, AndroidRateLevelValue }, { IOSRateLevelKey, IOSRateLevelValue },
                { IOSTimeStartIntersKey, IOSTimeStartIntersValue }, { IOSTimeStepIntersKey, IOSTimeStepIntersValue },
                { AndroidTimeStartIntersKey, AndroidTimeStartIntersValue }, { AndroidTimeStepIntersKey, AndroidTimeStepIntersValue },
                { AppOpenAdStartKey, AppOpenAdStartValue }, { LoadingTimeKey, LoadingTimeValue }, { LongLoadingTimeKey, LongLoadingTimeValue }
            };
            // The continuation does not inspect the task, so the fields are read and the fetch is
            // started whether setting the defaults succeeded or not.
            FirebaseRemoteConfig.DefaultInstance.SetDefaultsAsync(defaults).ContinueWithOnMainThread(task =>
            {
                UpdateConfigsValue();
                // A zero cache expiration asks the service for fresh values instead of reusing a
                // cached fetch.
                FirebaseRemoteConfig.DefaultInstance.FetchAsync(TimeSpan.Zero).ContinueWithOnMainThread(FetchComplete);
            });
        }

        private void FetchComplete(Task fetchTask)
        {
            // fetchTask is not checked, so activation and the re-read also happen after a failed
            // fetch, in which case the values read are those already active.
            FirebaseRemoteConfig.DefaultInstance.ActivateAsync().ContinueWithOnMainThread(task => UpdateConfigsValue());
        }

        private void UpdateConfigsValue()
        {
            // Any platform other than the iPhone player reads the Android keys, and that includes
            // the editor.
            bool iOS = Application.platform == RuntimePlatform.IPhonePlayer;
            FirebaseRemoteConfig config = FirebaseRemoteConfig.DefaultInstance;
            // Numbers come back as long and are cast to int. On an iOS player with nothing served,
            // the rate level is 5 and the start and step times are both 40.
            rateLevel = (int)config.GetValue(iOS ? IOSRateLevelKey : AndroidRateLevelKey).LongValue;
            startIntersTime = (int)config.GetValue(iOS ? IOSTimeStartIntersKey : AndroidTimeStartIntersKey).LongValue;
            stepIntersTime = (int)config.GetValue(iOS ? IOSTimeStepIntersKey : AndroidTimeStepIntersKey).LongValue;
            aOAStart = (int)config.GetValue(AppOpenAdStartKey).LongValue;
            // DoubleValue is narrowed to float, so the default 2.8 reads back as 2.8f.
            loadingTime = (float)config.GetValue(LoadingTimeKey).DoubleValue;
            longLoadingTime = (float)config.GetValue(LongLoadingTimeKey).DoubleValue;
        }

        /// <summary>
        /// Getters return the values read for this platform: the served ones once fetched, the
        /// defaults above until then.
        /// </summary>
        public int GetRateLevel() { return rateLevel; }

        public int GetStartIntersTime() { return startIntersTime; }

        public int GetStepIntersTime() { return stepIntersTime; }

        public int GetAppOpenAdStart() { return aOAStart; }

        public float GetLoadingTime() { return loadingTime; }

        public float GetLongLoadingTime() { return longLoadingTime; }
    }
}
