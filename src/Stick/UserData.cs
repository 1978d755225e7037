namespace QuariRen.Stick
{
    using System;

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
        Both
    }

    /// <summary>
    /// A new instance has zero counts and firstOpen false until the fields are assigned.
    /// </summary>
    [Serializable]
    public class UserData
    {
        public int failCount;
        public int appOpenCount;
        public bool firstOpen;
    }
}
