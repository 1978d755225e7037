using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace QuariRen.Stick
{
    public class StageController : MonoBehaviour
    {
        public int id;
        public float timeDelay;

        /// <summary>
        /// No initializer, unlike the event fields elsewhere, so this list may be null if never
        /// serialized.
        /// </summary>
        [Space]
        public List<ChooseItem> lstChooseItem;

        [Space]
        [SerializeField]
        private ClipController stageIntroClip;

        [SerializeField]
        private ClipController lastIntroClip;

        [Space]
        public UnityEvent eventStartClip;

        private LevelController levelController;

        /// <summary>
        /// Awake runs before OnEnable and Start, so setup placed here is ready before other
        /// scripts' Start.
        /// </summary>
        private void Awake()
        {
            levelController = transform.parent.GetComponent<LevelController>();
        }

        public void OnStartStage()
        {
            EventDispatcher.GetEvent<ResetAllChooseItemButtonEvent>()?.Invoke();
            EventDispatcher.GetEvent<TestStageStartEvent>()?.Invoke(this);
            eventStartClip?.Invoke();
            Invoke(nameof(StartIntroClip), timeDelay);
        }

        // The intro clip has ended: the choose popup offers the stage's items.
        public void OnShowItemButtonEndIntro()
        {
            GameEvent.Gameplay.ItemChosenEvent += OnItemChosen;
            Menu.instance.selectStagePopup.Show();
            Menu.instance.selectStagePopup.OnInitListItemButton(lstChooseItem);
        }

        /// <summary>
        /// The pick plays the item's clip; a rewarded item plays it only after its ad, so the
        /// choice stays open until then.
        /// </summary>
        private void OnItemChosen(int itemId)
        {
            ChooseItem item = lstChooseItem[itemId];
            if (item.isRewarded)
            {
                item.clipControl.GetComponent<ClipRewardedController>().OnRewardedOptionClick();
                return;
            }
            CloseChoice();
            item.clipControl.OnPlayClip();
        }

        public void CloseChoice()
        {
            GameEvent.Gameplay.ItemChosenEvent -= OnItemChosen;
            Menu.instance.selectStagePopup.Hide();
        }

        public void StartIntroClip()
        {
            stageIntroClip.OnPlayClip();
        }

        public void StartLastIntroClip()
        {
            lastIntroClip.OnPlayClip();
        }
    }
}
