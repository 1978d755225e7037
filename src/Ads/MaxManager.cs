using System;
using QuariRen.Save;
using QuariRen.Stick;
using UnityEngine;

namespace QuariRen.Ads
{
    /// <summary>
    /// Keeps the day's ad revenue in micros under PlayerPrefsKey.TOTAL_VALUE_IN_A_DAY, starting
    /// again from zero on a new day, and sends the revenue analytics event.
    /// </summary>
    public class MaxManager
    {
        private static MaxManager instance;
        public static MaxManager Instance => instance ?? (instance = new MaxManager());

        // One cent of revenue in a day, in micros.
        public int ANALYTIC_DATA_VALUE = 10000;

        public bool hasOpenAppFirstTime
        {
            get => GameManager.instance.IsFirstOpen();
            set => GameManager.instance.SetFirstOpen(value);
        }

        /// <summary>
        /// Adds the revenue to the day's total and returns that total in dollars.
        /// </summary>
        public double TotalValueInADayCalculate(string networkName, double revenue)
        {
            string today = DateTime.Now.ToString("yyyyMMdd");
            if (PlayerPrefs.GetString(PlayerPrefsKey.TOTAL_VALUE_DAY, "") != today)
            {
                PlayerPrefs.SetString(PlayerPrefsKey.TOTAL_VALUE_DAY, today);
                PlayerPrefs.SetInt(PlayerPrefsKey.TOTAL_VALUE_IN_A_DAY, 0);
            }
            int total = PlayerPrefs.GetInt(PlayerPrefsKey.TOTAL_VALUE_IN_A_DAY) + (int)Math.Round(revenue * 1000000);
            PlayerPrefs.SetInt(PlayerPrefsKey.TOTAL_VALUE_IN_A_DAY, total);
            Debug.Log("Ad revenue from " + networkName + ": " + revenue);
            return total / 1000000.0;
        }

        public void TriggerAnalyticsEvent(string eventName, string parameterName, double value)
        {
            Firebase.Analytics.FirebaseAnalytics.LogEvent(eventName, parameterName, value);
        }
    }
}
