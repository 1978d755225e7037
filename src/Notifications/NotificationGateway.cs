/*
 * Schedules localized reminder notifications for each configured day offset and forwards them to a
 * LocalNotificationsManager component on the same GameObject. Awake initializes the Android
 * extensions and fetches the manager, and OnEnable and OnDisable subscribe and unsubscribe from
 * its delivery event. Start then schedules every entry once.
 */
using System;
using System.Collections.Generic;
using QuariRen.Notifications.Android;
using UnityEngine;

namespace QuariRen.Notifications
{
    public class NotificationGateway : MonoBehaviour
    {
        private const string ChannelId = "notification_channel";
        private const string LargeIconIdentifier = "large_icon";

        private const string SmallIconIdentifier = "small_icon";

        private const float ScheduleDelayTime = 1f;

        private const string TitlePhraseNameFormat = "Title_{0}";
        private const int TitleNum = 5;
        private const string BodyPhraseNameFormat = "Body_{0}";
        private const int BodyNum = 4;

        /// <summary>
        /// Offsets in days from now; entries of 2 or less are skipped by ScheduleNotification.
        /// </summary>
        [SerializeField] private List<float> notificationDays;

        private LocalNotificationsManager notificationsManager;

        private void Awake()
        {
            AndroidNotificationCenterExtensions.Initialize();
            // GetComponent returns null if no LocalNotificationsManager is on this GameObject, and
            // OnEnable, which Unity runs after Awake, would then throw.
            notificationsManager = GetComponent<LocalNotificationsManager>();
        }

        private void OnEnable()
        {
            this.notificationsManager.NotificationDelivered += this.OnLocalNotificationDelivered;
        }

        private void OnDisable()
        {
            this.notificationsManager.NotificationDelivered -= this.OnLocalNotificationDelivered;
        }

        private void Start()
        {
            ScheduleNotifications();
        }

        public void SendNotification(string title, string body, DateTime deliveryTime, int? badgeNumber = null, bool reschedule = false, string channelId = null, string smallIcon = null, string largeIcon = null)
        {
            this.notificationsManager.SendNotification(title, body, deliveryTime, badgeNumber, reschedule, channelId, smallIcon, largeIcon);
        }

        private void ScheduleNotifications()
        {
            foreach (float item in notificationDays)
            {
                ScheduleNotification(item);
            }
        }
        
        private void ScheduleNotification(float day)
        {
            if (day > 2f)
            {
                // The day is cast to int before dividing, so 10.5 gives 10 / 7 = 1, then num2 = 0,
                // num3 = 2, num4 = 3; 10.5 > 72 is false, so delivery is now + 10.5 days + 1 hour.
                int num = (int)day / 7;
                if (num == 0)
                {
                    num = 1;
                }
                int num2 = (num - 1) * 7;
                int num3 = num2 + 2;
                int num4 = num3 + 1;
                float d = 1f;
                if (day > num4 * 24)
                {
                    d = 3f;
                }
                DateTime deliveryTime = DateTime.Now.AddDays(day).AddHours(d);
                IAppTranslations instance = LocalizationManager.Instance;
                // The integer Random.Range excludes its upper bound, so titles run from Title_0 to
                // Title_4 and bodies from Body_0 to Body_3.
                int num6 = UnityEngine.Random.Range(0, TitleNum);
                string phraseName = string.Format(TitlePhraseNameFormat, num6);
                string title = instance.GetTranslation(phraseName);
                num6 = UnityEngine.Random.Range(0, BodyNum);
                phraseName = string.Format(BodyPhraseNameFormat, num6);
                string body = instance.GetTranslation(phraseName);
                // Sends with badge 1 and reschedule true, using literals equal to the channel and
                // icon constants.
                SendNotification(title, body, deliveryTime, 1, true, "notification_channel", "small_icon", "large_icon");
            }
        }

        private void OnLocalNotificationDelivered(IGameNotification notification)
        {
        }
    }
}
