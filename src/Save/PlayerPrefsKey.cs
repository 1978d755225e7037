/*
 * PlayerPrefs key names, including the day's revenue in micros and its yyyyMMdd date.
 */
namespace QuariRen.Save
{
    public static class PlayerPrefsKey
    {
        public const string TOTAL_VALUE_IN_A_DAY = "TotalValueInADay";
        public const string TOTAL_VALUE_DAY = "TotalValueDay";
        public const string REMOVE_AD = "RemoveAd";
    }
}
