/*
 * Times a level's clips and stages from the game's events and writes the times to the log.
 * OnEnable subscribes four handlers: the start handlers stamp Time.time into fields, and the end
 * handlers log the time elapsed since the matching stamp. OnStageStart must run before any
 * non-story clip ends or a stage passes, because those handlers read the stage and level it
 * stores.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace QuariRen.Stick
{
    public class TestTimer : MonoBehaviour
    {
        TestClipStartEvent testClipStartEvent;
        TestClipEndEvent testClipEndEvent;
        TestStageStartEvent testStageStartEvent;
        StartNextStageEvent startNextStageEvent;

        LevelController levelController;
        StageController stageController;
        List<int> listStageClipIndex;
        float timeClipPlay;
        float timeStageIntro;
        float timeStoryIntro;
        bool onClipStarted;
        bool hasNewStage;

        void OnEnable()
        {
            // Each handler is kept in a field so that OnDisable removes the same delegate that was
            // added.
            testClipStartEvent = OnClipStart;
            EventDispatcher.AddListener(testClipStartEvent);
            testClipEndEvent = OnClipEnd;
            EventDispatcher.AddListener(testClipEndEvent);
            testStageStartEvent = OnStageStart;
            EventDispatcher.AddListener(testStageStartEvent);
            startNextStageEvent = OnNextStage;
            EventDispatcher.AddListener(startNextStageEvent);
        }

        void OnDisable()
        {
            EventDispatcher.RemoveListener(testClipStartEvent);
            EventDispatcher.RemoveListener(testClipEndEvent);
            EventDispatcher.RemoveListener(testStageStartEvent);
            EventDispatcher.RemoveListener(startNextStageEvent);
        }

        void Awake()
        {
        }

        void Start()
        {
        }

        // The stage intro runs from the stage's start until its choice opens.
        void OnStageStart(StageController _stageController)
        {
            levelController = GamePlayController.instance.currentLevel;
            stageController = _stageController;
            timeStageIntro = Time.time;
            // Marks that the next StageIntro clip to end closes this stage's intro.
            hasNewStage = true;
        }

        void OnClipStart(int id, ClipType clipType)
        {
            // Every clip start resets this stamp, so a clip's logged time runs from the most
            // recent clip start.
            timeClipPlay = Time.time;
            if (clipType == ClipType.StoryAction)
                timeStoryIntro = Time.time;
        }

        void InitStageClips()
        {
        }

        // A story clip may still play while the stage's clips start, so it keeps a timer of its own.
        void OnClipEnd(int id, ClipType clipType)
        {
            // Levels are counted from one in the log, so LevelId 0 logs as Level 1.
            string level = "--------- Level " + (GamePlayController.instance.currentLevel.LevelId + 1);
            if (clipType == ClipType.StoryAction)
            {
                Debug.Log(level + " story intro time " + (Time.time - timeStoryIntro));
                return;
            }
            Debug.Log(level + " stage " + stageController.id + " clip " + id + " time " + (Time.time - timeClipPlay));
            // Only the first StageIntro clip to end after a stage starts logs the intro time. For
            // example, a stage started at 10 s whose intro clip ends at 14.5 s logs 4.5.
            if (clipType == ClipType.StageIntro && hasNewStage)
            {
                Debug.Log(level + " stage " + stageController.id + " intro time " + (Time.time - timeStageIntro));
                hasNewStage = false;
            }
        }

        // The stage passed: its time from its start.
        void OnNextStage(int id)
        {
            // Uses the level stored at stage start, not the current level that OnClipEnd reads.
            Debug.Log("--------- Level " + (levelController.LevelId + 1) + " stage " + stageController.id + " time " + (Time.time - timeStageIntro));
        }
    }
}
