/*
 * Holds game-wide settings (running mode and level counts) in a ScriptableObject asset that Load
 * reads from a Resources path on each call.
 */
using UnityEngine;

namespace QuariRen.Stick
{
    [CreateAssetMenu]
    public class GameConfig : ScriptableObject
    {
        private const string PATH = "0GameConfig/GameConfig";
        private static GameConfig instance;
        [Header("GameConfig")]
        public RunningMode runningMode;
        [Header("Level")]
        public int levelCount;
        public int levelStart = 0;
        public int levelPerChapter = 10;

        public static GameConfig Load()
        {
            // Resources.Load returns null when no GameConfig asset sits at PATH under a Resources
            // folder.
            return Resources.Load<GameConfig>(PATH);
        }
    }
}
