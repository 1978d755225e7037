/*
 * Lists every level in a scrollable popup. OnOpen clears the old items, creates one UILevelItem
 * per Level from the LevelManager, points each item back at this popup, nudges the scroll
 * position, and shows or hides the banner ad. Closing waits 0.1 seconds before deactivating the
 * content and the popup, and picking a level closes it the same way.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using QuariRen.Ads;

namespace QuariRen.Stick
{
    public class UILevelsPopup : Popup
    {
        [SerializeField]
        private GameObject contentContainer;
        [SerializeField]
        private GameObject levelItemPrefab;
        [SerializeField]
        private GameObject contentGO;
        [SerializeField]
        private ScrollRect scrollRect;

        private bool isInitiated = false;
        public bool IsInitiated
        {
            get
            {
                return isInitiated;
            }
            set
            {
                isInitiated = value;
            }
        }

        private int totalLevelNum;

        public override void OnOpen()
        {
            contentGO.SetActive(true);
            // Unity defers Destroy to the end of the frame, so for that frame the old items sit
            // beside the new ones.
            ResetData();
            InitData(LevelManager.Instance.Levels);
            // Only when the list sits near the top, above 0.95, is it scrolled down.
            if (scrollRect.normalizedPosition.y > 0.95f)
            {
                UpdateNormalizedPosition();
            }

            // The banner follows availability again at every opening.
            if (AdManagerFactory.GetAdManager().IsBannerAvailable())
            {
                AdManagerFactory.GetAdManager().DisplayBannerAd();
            }
            else
            {
                AdManagerFactory.GetAdManager().HideBannerAd();
            }
        }

        private void UpdateNormalizedPosition()
        {
            float toHeight = (scrollRect.normalizedPosition.y - 0.2f) * (scrollRect.content.sizeDelta.y - 900) + 900;
            float currentHeight = (scrollRect.normalizedPosition.y - 0.5f) * (scrollRect.content.sizeDelta.y - 900) + 900;
            // The view tweens to a normalized 0.7 over 0.5 seconds, whatever the content height.
            scrollRect.DOVerticalNormalizedPos(0.7f, 0.5f);
        }

        public override void OnClose()
        {
            DOVirtual.DelayedCall(0.1f, () =>
            {
                contentGO.SetActive(false);
                gameObject.SetActive(false);
            });
        }

        public override void OnSelectLevelInLevelPopup()
        {
            OnClose();
        }

        public void InitData(List<Level> levels)
        {
            totalLevelNum = levels.Count;
            for (int i = 0; i < totalLevelNum; i++)
            {
                GameObject newLevelItem = Instantiate(levelItemPrefab, contentContainer.transform);
                // Names are one-based; for example, id 0 becomes LevelItem1.
                newLevelItem.name = "LevelItem" + (levels[i].id + 1);
                var uiLevelItem = newLevelItem.GetComponent<UILevelItem>();
                // OnLevelSelected reads popup, so each item needs it before it can respond to a
                // tap.
                uiLevelItem.popup = this;
                uiLevelItem.UpdateDisplay(levels[i]);
            }
        }

        public void ResetData()
        {
            foreach (Transform child in contentContainer.transform)
            {
                Destroy(child.gameObject);
            }
        }
    }
}
