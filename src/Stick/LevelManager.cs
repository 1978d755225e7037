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
    /// The first instance survives scene loads; duplicates are destroyed without loading.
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
        return;
      }

      Load();
    }

    // Levels below the saved unlocked_level are passed, the one at it is unlocked and in progress.
    private void Load()
    {
      levels = new List<Level>();
      int unlocked = GameManager.instance.userData.unlocked_level;
      for (int i = 0; i < GameConfigManager.Instance.GameConfig.levelCount; i++)
      {
        var level = new Level { id = i };
        if (i <= unlocked || unlockAllLevelForTest)
          level.Unlock();
        if (i < unlocked)
          level.Win();
        levels.Add(level);
      }
      UpdateCurrentLevel(GameManager.instance.userData.unlocked_level);
    }

    public void UpdateCurrentLevel(int levelId)
    {
      // levelId must be a valid index into levels.
      currentLevel = levels[levelId];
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

      levels[levelId].Unlock();
      GameManager.instance.userData.unlocked_level = Mathf.Max(GameManager.instance.userData.unlocked_level, levelId);
      GameManager.instance.SaveUserData();
      UpdateCurrentLevel(levelId);
    }
  }
}
