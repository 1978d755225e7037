/*
 * Builds a set of item buttons for a stage choice and keeps their look in step with the player's
 * pick. OnInitListItemButton clones one of two serialized template buttons per item, numbers the
 * copies by list index and links each back to this popup. While the popup is enabled it listens
 * for the item-chosen event that each button raises on click, and dims the highlight of every
 * button except the one picked. ResetAllItems restores them. isShow tracks the enabled state, and
 * isClick is cleared on enable and on each rebuild.
 */
using System.Collections.Generic;
using I2.Loc;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace QuariRen.Stick
{
    public class ChooseStagePopup : Popup
    {
        [SerializeField] private GameObject itemButton;
        [SerializeField] private GameObject itemRewardedButton;
        [HideInInspector] public bool isShow;
        public bool isClick;

        /// <summary>
        /// Buttons made by the last OnInitListItemButton call. The handlers below loop over it, so
        /// they expect a build to have run.
        /// </summary>
        private List<ItemChooseButton> lstItemChoose;
        /// <summary>
        /// Index of the first rewarded item from the last build, or -1 when no item is rewarded.
        /// </summary>
        private int rewardedOptionId = -1;
        private ClipRewardedController clipRewardedController;

        private void OnEnable()
        {
            // Added here and removed in OnDisable, so a hidden popup does not react to item
            // clicks.
            GameEvent.Gameplay.ItemChosenEvent += HandleOnItemClicked;
            isClick = false;
            isShow = true;
        }

        private void OnDisable()
        {
            GameEvent.Gameplay.ItemChosenEvent -= HandleOnItemClicked;
            isShow = false;
        }
        public void OnInitListItemButton(List<ChooseItem> lstItem)
        {
            // The list is rebuilt on every call, and the copies made by the earlier call go.
            if (lstItemChoose != null)
                foreach (var item in lstItemChoose)
                    Destroy(item.gameObject);
            lstItemChoose = new List<ItemChooseButton>();
            rewardedOptionId = -1;
            isClick = false;
            // IDs run from 0 for any number of items.
            if (lstItem.Count == 4)
            {
                // Records the rewarded index before any button is made. With items [plain,
                // rewarded, rewarded, plain] it stores 1.
                CheckRewardedOption(lstItem);
                
                for (int i = 0; i < lstItem.Count; i++)
                {
                    // Each item gets its own copy of one of the two serialized buttons, beside it.
                    var template = lstItem[i].isRewarded ? itemRewardedButton : itemButton;
                    var newItemButton = Instantiate(template, template.transform.parent);
                    newItemButton.name = "Item" + i;
                    // Activating the copy lets it show even when the template itself is kept
                    // inactive.
                    newItemButton.SetActive(true);
                    ItemChooseButton itemChoose = newItemButton.GetComponent<ItemChooseButton>();
                    itemChoose.OnSetUpItem(lstItem[i]);
                    // The ID is the item's list index. The click event carries it back, and
                    // HandleOnItemClicked matches on it.
                    itemChoose.ID = i;
                    itemChoose.currentPopup = this;

                    lstItemChoose.Add(itemChoose);
                }
            }
            else
            {
                CheckRewardedOption(lstItem);
                for (int i = 0; i < lstItem.Count; i++)
                {
                    var template = lstItem[i].isRewarded ? itemRewardedButton : itemButton;
                    var newItemButton = Instantiate(template, template.transform.parent);
                    newItemButton.name = "Item" + i;
                    newItemButton.SetActive(true);
                    ItemChooseButton itemChoose = newItemButton.GetComponent<ItemChooseButton>();
                    itemChoose.OnSetUpItem(lstItem[i]);
                    itemChoose.ID = i;
                    itemChoose.currentPopup = this;

                    lstItemChoose.Add(itemChoose);
                }
            }
        }

        public override void OnClose()
        {

        }

        /// <summary>
        /// Plays the fail flash on the button with this ID. IDs are list indexes from one build, so
        /// at most one button matches.
        /// </summary>
        private void OnChooseFailItem(int id)
        {
            foreach (var item in lstItemChoose)
            {
                if (item.ID == id)
                {
                    item.StartCoroutine(item.OnChooseFail());
                }
            }
        }

        /// <summary>
        /// Starts the success marker on the button with this ID, on that button's own coroutine
        /// runner.
        /// </summary>
        private void OnChooseSuccessItem(int id)
        {
            foreach (var item in lstItemChoose)
            {
                if (item.ID == id)
                {
                    item.StartCoroutine(item.OnChooseSuccess());
                }
            }
        }

        /// <summary>
        /// Runs for each item-chosen event while enabled. The clicked button keeps its highlight
        /// and the rest lose it. For example, a click on ID 2 of four dims IDs 0, 1 and 3.
        /// </summary>
        public void HandleOnItemClicked(int itemId)
        {   
            foreach (var item in lstItemChoose)
            {
                if (item.ID != itemId)
                {
                    item.OnItemUnSelected();
                }
            }
        }
        
        /// <summary>
        /// Stops at the first rewarded item, so later rewarded items leave the stored index
        /// unchanged.
        /// </summary>
        private void CheckRewardedOption(List<ChooseItem> lstItem)
        {
            rewardedOptionId = -1;
            for (int i = 0; i < lstItem.Count; i++)
            {
                if (lstItem[i].isRewarded)
                {
                    rewardedOptionId = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Undoes both HandleOnItemClicked and the choose coroutines: it restores highlights, hides
        /// both markers and reactivates every button.
        /// </summary>
        public void ResetAllItems()
        {
            foreach (var item in lstItemChoose)
            {
                item.ResetItem();
            }
        }
    }
}
