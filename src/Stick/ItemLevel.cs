/*
 * Shows one entry in the level-select list and loads that level when its button is pressed.
 * UpdateDisplay picks one of three looks from the Level's flags: in progress, locked or done. Each
 * look turns on exactly one of the lock, unlock and during objects. The level numbers shown are id
 * + 1.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace QuariRen.Stick
{
  public class ItemLevel : MonoBehaviour
  {
    [SerializeField] Image imageLevel;
    [SerializeField] GameObject GOLock;
    [SerializeField] GameObject GOUnlock;
    [SerializeField] GameObject GODuring;
    [SerializeField] Text txtLevel;
    [SerializeField] Text txtLevelDuring;
    [SerializeField] Text txtLevelLock;
    public Level levelData;
    public Popup popup;
    public Sprite coverLevel;

    GameObject levelGoResource;

    void Start()
    {
      UpdateDisplay(levelData);
    }

    /// <summary>
    /// inProgress is checked before unlocked because Level.Unlock sets both flags. An entry that is
    /// unlocked and not in progress is therefore one that Win has passed.
    /// </summary>
    public void UpdateDisplay(Level data)
    {
      levelData = data;
      txtLevel.text = data.id.ToString();
      txtLevelDuring.text = data.id.ToString();
      txtLevelLock.text = (data.id + 1).ToString();

      if (levelData.inProgress)
      {
        UpdateInProgressComponent();
      }
      else if (!levelData.unlocked)
      {
        UpdateLockedComponent();
      }
      else
      {
        UpdateDoneComponent();
      }
    }

    private void UpdateLockedComponent()
    {
      GOLock.SetActive(true);
      GOUnlock.SetActive(false);
      GODuring.SetActive(false);

      imageLevel.color = new Color32(102, 232, 100, 255);
    }

    private void UpdateInProgressComponent()
    {
      txtLevelDuring.text = (levelData.id +1).ToString();

      GOLock.SetActive(false);
      GOUnlock.SetActive(false);
      GODuring.SetActive(true);

      // Outside the test app, the popup is told which entry is current. Nothing happens when popup
      // is unassigned.
      if (!GameManager.instance.IsTestApp)
      {
        if (popup != null)
          popup.UpdateDisplay(this);
      }

      if (coverLevel != null)
        imageLevel.sprite = coverLevel;
    }

    private void UpdateDoneComponent()
    {
      txtLevel.text = (levelData.id + 1).ToString();
      GOLock.SetActive(false);
      GOUnlock.SetActive(true);
      GODuring.SetActive(false);
      if (coverLevel != null)
        imageLevel.sprite = coverLevel;
    }

    /// <summary>
    /// A press on a locked entry does nothing. Otherwise the current level is switched first, so it
    /// is already set before the popup hides and the game view is asked to show.
    /// </summary>
    public void _btnLoadLevel()
    {
      if (!levelData.unlocked)
        return;
      LevelManager.Instance.UpdateCurrentLevel(levelData.id);
      popup.OnSelectLevelInLevelPopup();
      popup.Hide();
      GameEvent.UIManager.TriggerShowGame();
    }
  }
}
