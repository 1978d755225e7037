/*
 * Gives access to the loaded GameConfig and a serialized LevelConfig through a lazily found
 * manager; Instance loads the manager prefab from Resources and fills in its GameConfig itself.
 */
using UnityEngine;

namespace QuariRen.Stick
{
    public class GameConfigManager : MonoBehaviour
    {
        private static GameConfigManager instance;
        private GameConfig gameconfig;
        [SerializeField]
        private LevelConfig levelConfig;
        public GameConfig GameConfig => gameconfig;
        public LevelConfig LevelConfig => levelConfig;
        private void Awake()
        {
            gameconfig = GameConfig.Load();
        }

        public static GameConfigManager Instance
        {
            get
            {
                if(instance == null)
                {
                    // Resources.Load returns the prefab asset without instantiating it, so Awake
                    // never runs on it and Load has to be called here.
                    instance = Resources.Load<GameConfigManager>("GameConfigManager");
                    if (instance != null)
                        instance.Load();
                }
                return instance;
            }
        }

        private void Load()
        {
            gameconfig = GameConfig.Load();
        }
    }
}
