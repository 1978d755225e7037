namespace QuariRen.Stick
{
    /// <summary>
    /// The player's sound, music and vibration settings, as SectionSettings stores them.
    /// </summary>
    public static class VibrationManager
    {
        public static bool IsSoundEnabled() => SectionSettings.SoundEnable;

        public static bool IsMusicEnabled() => SectionSettings.MusicEnable;

        public static bool IsVibrationEnabled() => SectionSettings.VibrateEnable;
    }
}
