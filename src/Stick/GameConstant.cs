namespace QuariRen.Stick
{
    public static class GameConstant
    {
        // Resources path of the level data file, without its extension.
        public const string LEVEL_DATA_PATH = "LevelData";
        public const string HAS_WATCHED_LEVEL_INTRO = "HasWatchedLevelIntro_";
        public const string REMOVE_ADS_PRODUCT_ID = "remove_ads";
    }

    public static class GameTags
    {
        public const string APPLICATION_CONTROLLER_OBJECT = ObjTag.GameController;
    }
}
