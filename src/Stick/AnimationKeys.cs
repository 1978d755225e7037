/*
 * String names of character skeleton animations, covering two jumping celebrations, a sitting
 * celebration, greetings and blinking emotions.
 */
namespace QuariRen.Stick
{
    /// <summary>
    /// Names of the character skeletons' animations.
    /// </summary>
    public static class AnimationKeys
    {
        /// <summary>
        /// Each value must match the skeleton's animation name exactly, including its case.
        /// </summary>
        public const string CELEBRATE_JUMPING_1 = "celebrate_jumping_1";
        public const string CELEBRATE_JUMPING_2 = "celebrate_jumping_2";
        public const string SIT_CELEBRATE = "sit_celebrate";
        public const string END_HELLO = "end_hello";
        public const string HELLO_BLINK = "hello_blink";
        public const string EMOTION_HAPPY_BLINK = "emotion_happy_blink";
        public const string EMOTION_LOVE_BLINK = "emotion_love_blink";
        public const string EMOTION_WINK_BLINK = "emotion_wink_blink";
    }
}
