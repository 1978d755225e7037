using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace QuariRen.Stick
{
    /// <summary>
    /// Debug listener for clip and stage start and end events, used to time clip playback, stage
    /// intros and story intros.
    /// </summary>
    public class TestTimer : MonoBehaviour
    {
        TestClipStartEvent testClipStartEvent;
        TestClipEndEvent testClipEndEvent;
        TestStageStartEvent testStageStartEvent;
        StartNextStageEvent startNextStageEvent;

        LevelController levelController;
        StageController stageController;
        List<int> listStageClipIndex;
        /// <summary>
        /// Separate timers keep the three durations apart, so each can be measured on its own.
        /// </summary>
        float timeClipPlay;
        float timeStageIntro;
        float timeStoryIntro;
        /// <summary>
        /// State flags carried between event callbacks.
        /// </summary>
        bool onClipStarted;
        bool hasNewStage;

        void OnEnable()
        {
        }

        void OnDisable()
        {
        }

        void Awake()
        {
        }

        void Start()
        {
        }

        void OnStageStart(StageController _stageController)
        {
        }

        void OnClipStart(int id, ClipType clipType)
        {
        }

        void InitStageClips()
        {
        }

        void OnClipEnd(int id, ClipType clipType)
        {
        }

        void OnNextStage(int id)
        {
        }
    }
}
