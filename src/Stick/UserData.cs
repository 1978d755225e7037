namespace QuariRen.Stick
{
    using System;
    using QuariRen.Config;
    using UnityEngine;

    public enum NetworkStatus
    {
        Good,
        Bad
    }

    public enum AppOpenAdsMode
    {
        None,
        CoolStarts,
        AppSwitch,
        Both,
        FirstTime
    }

    /// <summary>
    /// A new instance has zero counts and first_open false until the fields are assigned; Load
    /// gives a player with no saved data first_open true.
    /// </summary>
    [Serializable]
    public class UserData
    {
        // The PlayerPrefs key under which SectionSettings keeps the JSON.
        public static readonly string path = "Data";

        public int fail_count_on_current_level;
        public int app_open_count;
        // Not saved, so only the launch with no saved data is the first open.
        [NonSerialized]
        public bool first_open;
        public int unlocked_level;
        public double playAdTimestamp;
        public float loading_time;

        public static UserData Load(string path)
        {
            string json = SectionSettings.UserData;
            UserData data = string.IsNullOrEmpty(json) ? new UserData { first_open = true } : JsonUtility.FromJson<UserData>(json);
            data.loading_time = data.first_open ? RemoteConfigsManager.Instance.GetLongLoadingTime() : RemoteConfigsManager.Instance.GetLoadingTime();
            return data;
        }

        public static void Save(UserData data)
        {
            SectionSettings.UserData = JsonUtility.ToJson(data);
            PlayerPrefs.Save();
        }
    }
}
