namespace QuariRen.Stick
{
    /// <summary>
    /// The keys the auto-run tool (TestAutoRun) writes and reads. Music, sound effects and the watched
    /// story intro are the game's own keys, so what the tool sets there takes effect; the rest are the
    /// tool's own and nothing else reads them.
    /// </summary>
    public static class PlayerPrefsKeys
    {
        public const string MUSIC_STATE = "MusicEnable";
        public const string SOUND_EFFECTS_STATE = "SoundEnable";
        public const string INTRO_PLAYED = GameConstant.HAS_WATCHED_LEVEL_INTRO;
        public const string LEVEL_UNLOCKED_COUNT = "TestAutoRunLevelUnlockedCount";
        public const string CURRENT_STAGE = "TestAutoRunCurrentStage";
        public const string FORCE_NEXT_STAGE = "TestAutoRunForceNextStage";
        public const string LEVEL_HACK = "TestAutoRunLevelHack";
    }
}
