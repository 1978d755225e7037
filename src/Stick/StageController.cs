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

        // The choice is open from the end of the intro until a pick closes it.
        private bool isChoosing;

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
            isChoosing = true;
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
            isChoosing = false;
            Menu.instance.selectStagePopup.Hide();
        }

        // The level's removal disables its stages: an open choice closes with its stage.
        private void OnDisable()
        {
            if (isChoosing)
                CloseChoice();
        }

        public void StartIntroClip()
        {
            stageIntroClip.OnPlayClip();
        }

        public void StartLastIntroClip()
        {
            lastIntroClip.OnPlayClip();
        }

        // What the auto-run tool (TestAutoRun) reads of the stage.
        public StageData GetStageData()
        {
            return new StageData(this);
        }

        public int GetStage()
        {
            return id;
        }

        // A clip of the stage plays, or it has not reached its choice yet.
        public bool IsPlayingAnim()
        {
            return !isChoosing;
        }
    }
}
