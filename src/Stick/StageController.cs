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
        }

        public void OnStartStage()
        {
        }

        public void OnShowItemButtonEndIntro()
        {
        }

        public void StartIntroClip()
        {
        }

        public void StartLastIntroClip()
        {
        }
    }
}
