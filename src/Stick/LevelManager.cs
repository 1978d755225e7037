using UnityEngine;
using System.Collections.Generic;

namespace QuariRen.Stick
{
  public class LevelManager : MonoBehaviour
  {
    public static LevelManager instance;
    [Space]
    [SerializeField] bool unlockAllLevelForTest;

    List<Level> levels = null;
    Level currentLevel;
    public static LevelManager Instance => instance;
    public List<Level> Levels => levels;

    /// <summary>
    /// The first instance survives scene loads; duplicates are destroyed, but Load still runs on
    /// them.
    /// </summary>
    void Start()
    {
      if (instance == null)
      {
        instance = this;
        DontDestroyOnLoad(gameObject);
      }
      else
      {
        Destroy(gameObject);
      }

      Load();
    }

    private void Load()
    {
      UpdateCurrentLevel(GameManager.instance.userData.unlocked_level);
    }

    public void UpdateCurrentLevel(int levelId)
    {
      // The argument is ignored; the current level always comes from the saved unlocked_level,
      // which must be a valid index into levels.
      currentLevel = levels[GameManager.instance.userData.unlocked_level];
    }

    public Level CurrentLevel => currentLevel;

    /// <summary>
    /// Unlock level 
    /// </summary>
    /// <param name="levelId"> Level Id to unlock </param>
    public void UnlockLevel(int levelId)
    {
      // Ids at or past the level count are ignored, leaving the current level unchanged.
      if (levelId >= levels.Count)
        return;

      // Marks the current level, not levels[levelId], as unlocked.
      currentLevel.Unlock();
      UpdateCurrentLevel(GameManager.instance.userData.unlocked_level + 1);
    }
  }
}
