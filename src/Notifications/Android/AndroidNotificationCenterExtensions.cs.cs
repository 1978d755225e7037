using Unity.Notifications.Android;
using UnityEngine;

namespace QuariRen.Notifications.Android
{
    //
    // Summary:
    //     Method extensions to the Unity native method supporting the Android platforms.
    //
    // Remarks:
    //     Add the methods in "using QuariRen.Notifications.Android;" namespace.
    public class AndroidNotificationCenterExtensions
    {
        private static bool s_Initialized = false;

        private static AndroidJavaObject s_AndroidNotificationExtensions;

        //
        // Summary:
        //     Initializes the extension library. Android only.
        //
        // Returns:
        //     True if the runtime was successfully set up, false otherwise.
        public static bool Initialize()
        {
            if (!s_Initialized)
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    s_AndroidNotificationExtensions = new AndroidJavaObject("com.quariren.notifications.NotificationExtensions");
                }
                s_Initialized = AndroidNotificationCenter.Initialize();
            }
            return s_Initialized;
        }

        //
        // Summary:
        //     Checks whether the notifications are enabled for this application. Android only.
        //
        // Returns:
        //     True if the notifications are enabled, false otherwise.
        public static bool AreNotificationsEnabled()
        {
            if (s_AndroidNotificationExtensions != null)
            {
                return s_AndroidNotificationExtensions.Call<bool>("areNotificationsEnabled");
            }
            return AndroidNotificationCenter.NotificationsEnabled;
        }       

        //
        // Summary:
        //     Checks whether the notifications for a given notification channel are enabled
        //     for this application. Android only.
        //
        // Returns:
        //     True if the notifications are enabled, false otherwise.
        public static bool AreNotificationsEnabled(string channelId)
        {
            if (s_AndroidNotificationExtensions != null)
            {
                return s_AndroidNotificationExtensions.Call<bool>("areNotificationsEnabled", channelId);
            }
            return AreNotificationsEnabled() && AndroidNotificationCenter.GetNotificationChannel(channelId)?.Importance > Importance.None;
        }

    }
}
