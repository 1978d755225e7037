/*
 * Displays one level in the level list as one of three panels (locked, in progress or done),
 * chosen from the Level's unlocked and passed flags, and loads that level when it is picked.
 * UpdateDisplay stores the Level, fills the titles and switches panels. OnLevelSelected needs
 * popup to be set first, which the levels popup does when it creates the item.
 */
using UnityEngine;
using UnityEngine.UI;
using QuariRen.Ads;

namespace QuariRen.Stick
{
    public class UILevelItem : MonoBehaviour
    {
        [SerializeField]
        private GameObject lockedComponent;
        [SerializeField]
        private GameObject inProgressComponent;
        [SerializeField]
        private GameObject doneComponent;

        [SerializeField]
        private Text inProgressTitle;
        [SerializeField]
        private Text doneTitle;

        [HideInInspector]
        public Popup popup;

        private Level levelData;

        public void UpdateDisplay(Level data)
        {
            // Exactly one panel is active afterwards: locked when not unlocked, done when unlocked
            // and passed, otherwise in progress.
            levelData = data;
            UpdateLockedComponent();

            if (data.unlocked)
            {
                if (data.passed)
                {
                    UpdateDoneComponent();
                    doneComponent.SetActive(true);
                    lockedComponent.SetActive(false);
                    inProgressComponent.SetActive(false);
                }
                else
                {
                    UpdateInProgressComponent();
                    inProgressComponent.SetActive(true);
                    lockedComponent.SetActive(false);
                    doneComponent.SetActive(false);
                }
            }
            else
            {
                lockedComponent.SetActive(true);
                inProgressComponent.SetActive(false);
                doneComponent.SetActive(false);
            }
        }

        /// <summary>
        /// This only refreshes the titles of the panels the level can show and never touches
        /// lockedComponent; a locked level gets no title update.
        /// </summary>
        private void UpdateLockedComponent()
        {
            if (levelData.unlocked)
            {
                if (levelData.passed)
                {
                    UpdateInProgressComponent();
                    UpdateDoneComponent();
                }
                else {
                    UpdateInProgressComponent();
                }
            }
        }

        private void UpdateInProgressComponent()
        {
            // Ids are zero-based, so id 0 shows as Level 1.
            inProgressTitle.text = "Level " + (levelData.id + 1);
        }

        private void UpdateDoneComponent()
        {
            doneTitle.text = "Level " + (levelData.id + 1);
        }

        public void OnLevelSelected()
        {
            // Locked levels, and popups with any ID other than LEVELS_POPUP, ignore the tap.
            if (levelData.unlocked) {
                switch (popup.popupID)
                {
                    case PopupID.LEVELS_POPUP:

                        // An interstitial is offered only when the game has more than 27 levels
                        // and one is ready; the level loads whether or not the ad shows.
                        if (LevelManager.Instance.Levels.Count > 27) {
                            if (AdManagerFactory.GetAdManager().IsInterstitialAdAvailable())
                                AdManagerFactory.GetAdManager().ShowInterstitialAd();
                        }

                        ((UILevelsPopup)popup).OnSelectLevelInLevelPopup();
                        // The popup closes before the current level changes and the level is
                        // reloaded.
                        LevelManager.Instance.UpdateCurrentLevel(levelData.id);
                        GamePlayController.instance.ReloadCurrentLevel();

                        break;
                }
            }
        }
    }
}
