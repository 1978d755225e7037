/*
 * Holds the game's fixed English texts as constants and static arrays: error messages, a level
 * label format, rescue captions and two pools of notification lines.
 */
namespace QuariRen.Stick
{
    public static class Strings
    {
        /// <summary>
        /// Generic error text; NETWORK_ERROR_MESSAGE below is the variant for when connectivity is
        /// the likely cause.
        /// </summary>
        public const string COMMON_ERROR_MESSAGE = "Some errors happened. Please try again later!";
            public const string NETWORK_ERROR_MESSAGE = "Please check your internet connection to access this function!";
        
            /// <summary>
            /// Composite format string: string.Format(LEVEL_TEXT_FORMAT, 12) yields "Level 12".
            /// </summary>
            public const string LEVEL_TEXT_FORMAT = "Level {0}";
            public const string SAVE_HIM_TEXT = "Save him";
            public const string SAVE_HER_TEXT = "Save her";
            // Shown by the win popup when the last level is won.
            public const string THANK_YOU_TEXT = "Thank you for playing!";
        
            /// <summary>
            /// The array reference is readonly but its elements can still be reassigned at runtime;
            /// it holds 12 titles.
            /// </summary>
            public static readonly string[] NotificationTitles = {
                "Couple in danger!",
                "Complete required task to save them",
                "Help to save them",
                "Here needs someone help to save them",
                "Catch this delinquent!",
                "Save his partner",
                "Need your help to save his partner",
                "Stop him hurting her!",
                "Can you save this couple? ",
                "He need your to save her",
                "Complete required task to save him",
                "Here needs someone help to save him",
            };
        
            /// <summary>
            /// Holds 12 bodies, the same count as NotificationTitles, so an index valid for one
            /// array is valid for the other.
            /// </summary>
            public static readonly string[] NotificationBodies = {
                "Please finish this task to save them!",
                "Do the required action to finish this task to save them!!",
                "Complete this task to save them!",
                "Do the action to complete this task to save them!",
                "Help to catch him",
                "Help him save his partner",
                "Antagonist need's your help to save his partner",
                "Help him prevent the bad guy catching his partner",
                "Antagonist and his partner need help",
                "Help antagonist save his partner from bad guy",
                "Please finish this task to save him!",
                "Do the required action to finish this task to save him!!",
            };
    }
}
