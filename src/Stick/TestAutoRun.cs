/*
 * Drives levels automatically as a debug tool. Enabling it subscribes handlers for loading, clip,
 * stage, win, lose and next-stage events. Start then forces settings, such as a skipped tutorial
 * and music on. It either unlocks everything and shows the stage chooser, or loads the level named
 * by the LEVEL_HACK pref. The first loading-finished event starts play. After that, stage starts
 * log the stage's clips, clip starts stamp times and rebuild the candidate clip list, and clip
 * ends log durations and pick an option one frame later. A win advances to the next stage, a loss
 * shows the fail popup, and all reporting goes through Debug.Log.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace QuariRen.Stick
{
    public class TestAutoRun : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake, so with several instances the last one to wake is kept.
        /// </summary>
        public static TestAutoRun instance;

        /// <summary>
        /// When false, OnEnable and OnDisable skip subscribing and unsubscribing, but Start still
        /// rewrites prefs and loads levels.
        /// </summary>
        [SerializeField] private bool onEnableTest = true;
        
        [Header ("-------------------- Run level --------------------")]
        [SerializeField] private int numOfStartLevel = 1;
        /// <summary>
        /// Written as LEVEL_UNLOCKED_COUNT only in the branch of Start that loads a level from
        /// LEVEL_HACK.
        /// </summary>
        [SerializeField] private int numOfEndLevel = 70;

        [Header ("-------------------- Repeat level or stage --------------------")]
        public bool hasRepeatLevelOrStage = false;
        [SerializeField] private int repeatLevelId = 0;
        [SerializeField] private int repeatStageId = 0;
        
        [Header ("-------------------- Debug UI --------------------")]
        [SerializeField] private ChooseStagePopup chooseStagePopup;
        [SerializeField] private WinPopup winPopup;
        [SerializeField] private FailPopup failPopup;
        [SerializeField] private GameObject goFullscreenTransparent;
        [SerializeField] private Button butNextStage;

        private FinishLoadingEvent finishLoadingEvent;
        private TestClipStartEvent testClipStartEvent;
        private TestClipEndEvent testClipEndEvent;
        private TestStageStartEvent testStageStartEvent;
        private TestLevelWinEvent testLevelWinEvent;
        private TestLevelLoseEvent testLevelLoseEvent;
        private StartNextStageEvent startNextStageEvent;
        
        /// <summary>
        /// Reads the singleton on every access, so each use depends on GamePlayController.instance
        /// being set.
        /// </summary>
        private GamePlayController levelController => GamePlayController.instance;
        private StageController stageController;
        
        /// <summary>
        /// Indices into the current stage's Animations that count as candidate answers;
        /// InitStageClips builds it and OnSelectOption scans it.
        /// </summary>
        private List<int> listStageClipIndex;
        
        /// <summary>
        /// Replaced by an empty set each time a level is started through LoadLevel or
        /// DoPlayingRepeatLevel.
        /// </summary>
        private HashSet<string> lvSounds;
        
        /// <summary>
        /// Log buffer: some handlers append to it and others replace it, and WriteString prints the
        /// whole buffer each time.
        /// </summary>
        private string strWrite;
        
        private string strLevel;
        private string strStage;
        private string strSound;
        
        /// <summary>
        /// These Time.time stamps are set in OnClipStart per clip type and subtracted in OnClipEnd
        /// to log durations.
        /// </summary>
        private float timeToolStart;
        private float timeClipPlay;
        private float timeStageIntro;
        private float timeStoryIntro;
        
        /// <summary>
        /// Set on the first loading-finished event and never cleared here, so only that first event
        /// can start auto-play.
        /// </summary>
        private bool onPlay;
        private bool onClipStarted;
        /// <summary>
        /// hasNewStage is true when the level's intro has not been recorded as played;
        /// hasStageContinued then limits intro-time logging to one log per level.
        /// </summary>
        private bool hasNewStage;
        private bool hasStageContinued;
        private bool stageStarted;
        
        private int currentLevelId;
        private int currentStageId;
        
        private void OnEnable() {
            if (!onEnableTest) {
                return;
            }
            
            // Clears any flag left from an earlier run, so the first content clip does not flash
            // the overlay by mistake.
            TestAutoRunData.OnNextStage = false;
            
            // The handlers are kept in their fields, so OnDisable removes the same delegates.
            
            finishLoadingEvent = OnLoadingFinished;
            EventDispatcher.AddListener(finishLoadingEvent);
            
            testClipStartEvent = OnClipStart;
            EventDispatcher.AddListener(testClipStartEvent);
            
            testClipEndEvent = OnClipEnd;
            EventDispatcher.AddListener(testClipEndEvent);
            
            testStageStartEvent = OnStageStart;
            EventDispatcher.AddListener(testStageStartEvent);
            
            testLevelWinEvent = OnLevelWin;
            EventDispatcher.AddListener(testLevelWinEvent);
            
            testLevelLoseEvent = OnLevelLose;
            EventDispatcher.AddListener(testLevelLoseEvent);
            
            startNextStageEvent = OnNextStage;
            EventDispatcher.AddListener(startNextStageEvent);
        }

        private void OnDisable() {
            if (!onEnableTest) {
                return;
            }
            
            // Removes the same delegate instances stored in OnEnable; new delegates would not
            // match the registered ones.
            EventDispatcher.RemoveListener(finishLoadingEvent);
            
            EventDispatcher.RemoveListener(testClipStartEvent);
            EventDispatcher.RemoveListener(testClipEndEvent);
            EventDispatcher.RemoveListener(testStageStartEvent);
            EventDispatcher.RemoveListener(testLevelWinEvent);
            EventDispatcher.RemoveListener(testLevelLoseEvent);
            EventDispatcher.RemoveListener(startNextStageEvent);
            
            // Flushes the current sound text to the log as the component goes away.
            WriteSound();
        }

        private void Awake() {
            instance = this;
        }

        /// <summary>
        /// Ignored while the current stage is animating. Otherwise it sets the shared flag that
        /// InitStageClips consumes on the next content clip, then advances the stage.
        /// </summary>
        public void OnNextStageButtonClick() {
            if (stageController != null && stageController.IsPlayingAnim()) {
                return;
            }
            
            strWrite += "\n" + "Moving to next Stage";
            WriteString();
            
            TestAutoRunData.OnNextStage = true;
            levelController.NextStage();
            butNextStage.gameObject.SetActive(false);
        }

        private void Start() {
            // In the editor, vsync is off and the frame rate target is -1, the platform default;
            // on devices the target is 60.
            if (Application.isEditor) {
                QualitySettings.vSyncCount = 0;
                Application.targetFrameRate = -1;
            } else {
                QualitySettings.vSyncCount = -1;
                Application.targetFrameRate = 60;
            }
            
            // Choose language
            // (I2 Localization's own choice, I2.Loc.LocalizationManager.CurrentLanguage, is kept)
            
            // Check skip tutorial
            if (PlayerPrefs.HasKey("HasSkippedTutorial") && PlayerPrefs.GetInt("HasSkippedTutorial") == 1) {
                PlayerPrefs.SetInt("HasSkippedTutorial", 1);
            
                PlayerPrefs.SetInt("TutorialNextState", -1);
                PlayerPrefs.SetInt("TutorialNextLevel", 0);
                PlayerPrefs.SetInt("TutorialNextStage", 0);
            } else {
                PlayerPrefs.SetInt("HasSkippedTutorial", 1);
                
                PlayerPrefs.SetInt("TutorialNextState", -1);
                PlayerPrefs.SetInt("TutorialNextLevel", 0);
                PlayerPrefs.SetInt("TutorialNextStage", 0);
            }
            
            // Check force next stage
            PlayerPrefs.SetInt(PlayerPrefsKeys.FORCE_NEXT_STAGE, 0);
            
            // Enable next stage button
            butNextStage.gameObject.SetActive(true);
            // Adds a listener each time Start runs; Start runs once per component lifetime.
            butNextStage.onClick.AddListener(OnNextStageButtonClick);
            
            // Enable music
            PlayerPrefs.SetInt(PlayerPrefsKeys.MUSIC_STATE, 1);
            // Enable sound effects
            PlayerPrefs.SetInt(PlayerPrefsKeys.SOUND_EFFECTS_STATE, 1);
            // Disable haptic 
            SectionSettings.VibrateEnable = false;
            
            // Check level HACK
            string txtLevelId = PlayerPrefs.GetString(PlayerPrefsKeys.LEVEL_HACK, "0");
            int levelId = 0;
            
            // A missing or non-numeric pref leaves levelId at 0: "abc" gives 0 and takes the
            // unlock branch, while "12" loads level 12.
            int.TryParse(txtLevelId, out levelId);
            
            if (levelId <= 0) {
                // Set current stage to the max of max
                int numOfStage = int.MaxValue;
                int numOfLevel = int.MaxValue;
                PlayerPrefs.SetInt(PlayerPrefsKeys.CURRENT_STAGE, numOfStage - 1);
                PlayerPrefs.SetInt(PlayerPrefsKeys.LEVEL_UNLOCKED_COUNT, numOfLevel);
                
                levelController.LoadData();
                
                // Open the first lock level
                chooseStagePopup.Show();
            } else {
                // Set current stage to the first stage
                PlayerPrefs.SetInt(PlayerPrefsKeys.CURRENT_STAGE, 0);
                // Only numOfEndLevel levels (70 by default) are unlocked before level levelId
                // loads, with false as the second LoadLevel argument.
                PlayerPrefs.SetInt(PlayerPrefsKeys.LEVEL_UNLOCKED_COUNT, numOfEndLevel);
                
                levelController.LoadLevel(levelId, false);
            }
        }

        /// <summary>
        /// onPlay is set before the level check, so even when a level is already loaded
        /// (CurrentLevelId above 0) later events do nothing.
        /// </summary>
        public void OnLoadingFinished() {
            if (onPlay) {
                return;
            }
            onPlay = true;
            
            if (levelController.CurrentLevelId <= 0) {
                if (hasRepeatLevelOrStage) {
                    StartCoroutine(DoPlayingRepeatLevel(repeatLevelId));
                    return;
                }
                
                // currentLevelId starts at 0, so for numOfStartLevel 1 DoPlayingLevel calls
                // LoadLevel rather than NextStage.
                StartCoroutine (DoPlayingLevel(numOfStartLevel));
            }
        }
        
        /// <summary>
        /// Resets per-level timers and flags, then starts DoPlayingLevel. currentLevelId is set
        /// first, so LoadLevel(5) leads to 5 == 5 and NextStage inside the coroutine.
        /// </summary>
        private void LoadLevel(int levelId, float timeWait = 1f) {
            strLevel = "Current level: " + levelId;
            strSound = "";
            WriteString();
            
            lvSounds = new HashSet<string>();

            timeToolStart = Time.time;
            timeClipPlay = 0;
            timeStageIntro = 0;
            timeStoryIntro = 0;
            
            // The pref key is INTRO_PLAYED with the level id appended; a missing key reads as 0,
            // which marks the stage as new.
            hasNewStage = PlayerPrefs.GetInt(PlayerPrefsKeys.INTRO_PLAYED + levelId, 0) == 0;
            hasStageContinued = false;
            
            currentLevelId = levelId;
            currentStageId = 0;
            
            StartCoroutine(DoPlayingLevel(levelId));
        }
        
        /// <summary>
        /// Ends at once for ids of 0 or below. Otherwise it either advances the already current
        /// level or loads a new one, then yields frame by frame until level data exists.
        /// </summary>
        private IEnumerator DoPlayingLevel(int levelId) {
            if (levelId <= 0) {
                yield break;
            }
            
            Debug.Log("----------------------- START LEVEL ID " + levelId);
            
            strWrite = "\n" + "Loading Level " + levelId;
            WriteString();
            
            if (levelId == currentLevelId) {
                levelController.NextStage();
            } else {
                levelController.LoadLevel(levelId);
            }
            
            while (levelController.GetLevelData() == null) {
                yield return null;
            }
        }
        
        private IEnumerator DoPlayingRepeatLevel(int levelId) {
            // Captured before currentLevelId is overwritten below, so the comparison later uses
            // the level played before this call.
            int lastLevelId = currentLevelId;
            strLevel = "Current level: " + levelId;
            strSound = "";
            WriteString();
            
            lvSounds = new HashSet<string>();

            timeToolStart = Time.time;
            timeClipPlay = 0;
            timeStageIntro = 0;
            timeStoryIntro = 0;
            
            hasNewStage = PlayerPrefs.GetInt(PlayerPrefsKeys.INTRO_PLAYED + levelId, 0) == 0;
            hasStageContinued = false;
            
            currentLevelId = levelId;
            currentStageId = repeatStageId;
            
            // The check comes after the state reset, so even a level id of 0 clears the timers and
            // lvSounds.
            if (levelId <= 0) {
                yield break;
            }
            
            Debug.Log("----------------------- START LEVEL ID " + levelId);
            
            int nextState = repeatStageId;
            int nextLevel = levelId;
            
            // Records the requested stage and level under the NextState and NextLevel keys before
            // the level loads.
            PlayerPrefs.SetInt("NextState", nextState);
            PlayerPrefs.SetInt("NextLevel", nextLevel);
            
            strWrite = "\n" + "Loading Level " + levelId;
            WriteString();
            
            // The level the tool played last moves on to its next stage; another one is loaded.
            if (levelId == lastLevelId) {
                levelController.NextStage();
            } else {
                levelController.LoadLevel(levelId);
            }
            
            while (levelController.GetLevelData() == null) {
                yield return null;
            }
        }
        
        /// <summary>
        /// Handled in a coroutine because the controller's stage data may not be filled in yet when
        /// the event fires.
        /// </summary>
        private void OnStageStart(StageController _stageController) {
            StartCoroutine(WaitToStageStart(_stageController));
        }
        
        // The StageController System.Object is destroyed so can't use it
        private IEnumerator WaitToStageStart(StageController _stageController) {
            // Unity's == on a destroyed object is true, so the loop also waits while the
            // controller is destroyed, not only while it is null.
            while(_stageController == null || _stageController.GetStageData() == null || 
                  _stageController.GetStageData().Audios == null) { 
                yield return null;
            }
            
            string strStageData = "------ START STAGE: " + _stageController.GetStageData().id + "\n";
            
            for(int i = 0; i < _stageController.GetStageData().Animations.Length; i++)
            {
                strStageData += " Clip " + i + ": " + _stageController.GetStageData().Animations[i].name + "\n";
            }

            if (_stageController.GetStageData().Audios.Length > 0) {
                // The count logged is the first audio entry's sources minus 3; for example, 5
                // sources logs 2.
                strWrite += "\n" + strStageData + "\n" + "Sounds in this stage: " + (_stageController.GetStageData().Audios[0].sources.Length - 3);
            } else {
                strWrite += "\n" + strStageData;
            }
            WriteString();
            
            WriteSound();
            FindUsedSounds();
            
            // The next-stage button appears on each stage start only while no "Level" pref key
            // exists.
            butNextStage.gameObject.SetActive(!PlayerPrefs.HasKey("Level"));
            
            // Stored only after the wait and logging, so currentStageId and stageController refer
            // to the stage that just became ready.
            currentStageId = (int) _stageController.GetStage();
            stageController = _stageController;
        }
        
        private void OnClipStart(int id, ClipType clipType) {
            onClipStarted = true;
            
            if (clipType == ClipType.TOOL) {
                timeToolStart = Time.time;
            } else if (clipType == ClipType.CLIP) {
                timeClipPlay = Time.time;
            } else if (clipType == ClipType.CLIP_INTRO) {
                // CLIP_INTRO sets both stamps, so the intro and the content clip durations are
                // measured from the same moment.
                timeStageIntro = Time.time;
                timeClipPlay = Time.time;
            } else if (clipType == ClipType.STORY_INTRO) {
                timeStoryIntro = Time.time;
            }
            
            // The candidate list is rebuilt only for content clips, not for tool, result or story
            // clips.
            if (clipType == ClipType.CLIP || clipType == ClipType.CLIP_INTRO) {
                InitStageClips();
            }
        }
        
        /// <summary>
        /// Does nothing until both level and stage data are present.
        /// </summary>
        private void InitStageClips() {
            if (levelController.GetLevelData() == null || levelController.GetStageData() == null) {
                return;
            }
                
            StageData stageData = levelController.GetStageData();
            ClipData[] animations = stageData.Animations;
            
            int numberOfCorrects = 0;
            
            listStageClipIndex = new List<int>();
            
            for (int i = 0; i < animations.Length; i++) {
                string n = animations[i].name;
                int clipLevelId = -1;
                
                // Clip names are parsed after their first dot. For level 12, "3B.12" is counted
                // and listed; "Idle" has no dot and stays -1, so it is not listed.
                int delimeterIndex = n.IndexOf(".", StringComparison.Ordinal);

                if (delimeterIndex >= 0)
                {
                    // A failed int.TryParse sets its out value to 0, so a name like "A.x" gets id
                    // 0 and is listed as shared below.
                    bool success = int.TryParse(n.Substring(delimeterIndex + 1), out clipLevelId);
                    
                    if (success) {
                        if (clipLevelId == levelController.GetLevelData().Id) {
                            numberOfCorrects++;
                        }
                    } 
                }
                
                if (clipLevelId == levelController.GetLevelData().Id || clipLevelId == 0) {
                    listStageClipIndex.Add(i);
                }
            }
            
            // With no clip matching the level, or on level 1, the candidates fall back to indices
            // 0 and 1. These may exceed Animations, which OnSelectOption skips.
            if (numberOfCorrects <= 0 || levelController.GetLevelData().Id == 1) {
                listStageClipIndex = new List<int>() { 0, 1 };
            }
            
            // Consumes the flag set by the next-stage button: the transparent overlay is shown now
            // and hidden again by the nested 0.1 s delayed calls.
            if (TestAutoRunData.OnNextStage) {
                TestAutoRunData.OnNextStage = false;
                goFullscreenTransparent.SetActive(true);

                DOVirtual.DelayedCall(0.1f, () => {
                    DOVirtual.DelayedCall(0.1f, () => {
                        goFullscreenTransparent.SetActive(false);
                    }).SetLoops(10);
                });
            }
        }
        
        private void OnClipEnd(int id, ClipType clipType) {
            onClipStarted = false;
            
            if (clipType == ClipType.TOOL) {
                // Durations are clamped with Mathf.Max, so a stamp later than the current time
                // logs 0 instead of a negative value.
                float time = Mathf.Max(Time.time - timeToolStart, 0);
                
                Debug.Log("--------- Level " + levelController.GetLevelData().Id + " tool clip time " + time);
            } else if (clipType == ClipType.CLIP || clipType == ClipType.CLIP_INTRO) {
                float time = Mathf.Max(Time.time - timeClipPlay, 0);
                
                Debug.Log("--------- Level " + levelController.GetLevelData().Id + " stage content clip time " + time);
                
                // Logs intro time only for a level whose intro was unplayed, and only on the first
                // content clip end, since hasStageContinued then stays true.
                if (hasNewStage && !hasStageContinued) {
                    float introTime = Mathf.Max(Time.time - timeStageIntro, 0);
                    
                    Debug.Log("--------- Level " + levelController.GetLevelData().Id + " stage " + currentStageId +
                              " intro clip time " + introTime);
                    
                    hasStageContinued = true;
                }
                
                // Story intro time is logged only when the current stage id is 1.
                if (currentStageId == 1) {
                    float storyTime = Mathf.Max(Time.time - timeStoryIntro, 0);
                    
                    Debug.Log("--------- Level " + levelController.GetLevelData().Id +
                              " story intro clip time " + storyTime);
                }
                
                // Each content clip end schedules an automatic option choice.
                StartCoroutine(OnSelectOption());
            } else if (clipType == ClipType.RESULT_WIN) {
                // A win result clip advances the stage; the 10 passed as id is not read by
                // OnNextStage.
                OnNextStage(10);
            } else if (clipType == ClipType.STORY_INTRO) {
                float time = Mathf.Max(Time.time - timeStoryIntro, 0);
                    
                Debug.Log("--------- Level " + levelController.GetLevelData().Id + " story intro clip time " + time);
            }
        }
        
        // HANDLE INPUT
        private IEnumerator OnSelectOption() {
            yield return null;
            
            if (listStageClipIndex != null) {
                for (int i = listStageClipIndex.Count - 1; i >= 0; i--) {
                    // Indices beyond this stage's Animations, such as the 0 and 1 fallback on a
                    // one-clip stage, are skipped rather than indexed.
                    if (listStageClipIndex[i] >= stageController.GetStageData().Animations.Length) {
                        continue;
                    }

                    var name = stageController.GetStageData().Animations[listStageClipIndex[i]].name;

                    // Only the first character is parsed, so "12B" yields 1.
                    if (name.Contains("B") && Int32.TryParse(name.Substring(0, 1), out int number)) {
                        if (number == 7) {
                            GameEvent.Gameplay.TriggerItemChosen(0);
                        } else {
                            GameEvent.Gameplay.TriggerItemChosen(number);
                        }
                        break;
                    }
                }
            }
        }
        
        private void OnNextStage(int id) {
            levelController.NextStage();
        }
        
        /// <summary>
        /// Replaces the log buffer with the result and the elapsed time since timeToolStart, then
        /// moves on with NextStage.
        /// </summary>
        private void OnLevelWin() {
            string strResult = "\n" + "---------------------  Level " + levelController.GetLevelData().Id + " complete";
            strResult += "\n" + "Time: " + (Time.time - timeToolStart);
            
            strWrite = strResult;
            WriteString();
            
            levelController.NextStage();
        }
        
        /// <summary>
        /// Unlike a win, a loss does not advance; it only logs and shows the fail popup.
        /// </summary>
        private void OnLevelLose() {
            string strResult = "\n" + "---------------------  Level " + levelController.GetLevelData().Id + " fail";
            strResult += "\n" + "Time: " + (Time.time - timeToolStart);
            
            strWrite = strResult;
            WriteString();
            
            failPopup.Show();
        }
        
        // OTHERS
        private void FindUsedSounds() {
            
        }

        /// <summary>
        /// Prints the whole buffer, so text appended since the last replacement is printed again on
        /// each call.
        /// </summary>
        private void WriteString()
        {
            Debug.Log(strWrite);
        }
        
        /// <summary>
        /// strSound is reset to an empty string whenever a level starts, so this may log an empty
        /// line.
        /// </summary>
        private void WriteSound()
        {
            Debug.Log(strSound);
        }
    }
}
