namespace QuariRen.Stick
{
    using DG.Tweening;
    using Spine.Unity;
    using UnityEngine;
    using UnityEngine.UI;
    /// <summary>
    /// The explicit numbers keep stored states stable, so keep existing values when adding states.
    /// </summary>
    public enum GameState
    {
        /// <summary>
        /// SessionStart
        /// </summary>
        SessionStart = 0,

        /// <summary>
        /// StoryIntro
        /// </summary>
        StoryIntro = 1,

        /// <summary>
        /// LevelIntro
        /// </summary>
        LevelIntro = 2,

        /// <summary>
        /// GamePlay
        /// </summary>
        GamePlay = 3
    }
}
