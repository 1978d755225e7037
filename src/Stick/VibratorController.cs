/*
 * Wraps the Android system vibrator for pulses and cancel, and does nothing on other platforms.
 */
using UnityEngine;

namespace QuariRen.Stick
{
    public static class VibratorController
    {
        public static AndroidJavaClass unityPlayer;
        public static AndroidJavaObject currentActivity;
        public static AndroidJavaObject vibrator;

        /// <summary>
        /// Runs once on first use; off Android the fields stay null, so each method below returns
        /// before touching vibrator.
        /// </summary>
        static VibratorController()
        {
            if (!isAndroid())
                return;
            unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            vibrator = currentActivity.Call<AndroidJavaObject>("getSystemService", "vibrator");
        }

        public static void Vibrate(long duration = 200)
        {
            if (!isAndroid()) 
                return;

            // Android's vibrate(long) takes milliseconds, so the default gives a 200 ms pulse.
            vibrator.Call("vibrate", duration);
        }

        public static void Cancel()
        {
            if (!isAndroid()) 
                return;
            vibrator.Call("cancel");
        }

        public static bool isAndroid()
        {
            return Application.platform == RuntimePlatform.Android;
        }
        
        
    }
}
