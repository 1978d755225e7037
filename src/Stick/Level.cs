using UnityEngine;

namespace QuariRen.Stick
{
  /// <summary>
  /// Unlock sets inProgress and Win clears it, so a passed level always stays unlocked.
  /// </summary>
  [System.Serializable]
  public class Level
  {
    public int id;
    public bool passed = false;
    public bool inProgress = false;
    public bool unlocked = false;

    // The level's number as the player sees it, which the auto-run tool (TestAutoRun) logs and finds in clip names.
    public int Id => id + 1;

    public void Win()
    {
      passed = true;
      inProgress = false;
      unlocked = true;
    }

    public void Unlock()
    {
      inProgress = true;
      unlocked = true;
    }
  }
}
