/*
 * Runs the win screen after a level. SetLevelData records which character was saved and the next
 * level's id. OnOpen then logs a Firebase success event, starts both characters' celebration and
 * emotion animations, and reveals the restart button, followed by either a thank-you text when no
 * level follows or fireworks and a next button. The next button shows an interstitial if one is
 * available and advances the level when the ad is hidden, or at once; restart replays the current
 * level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Firebase;
using Firebase.Analytics;
using Spine.Unity;
using Spine;
using DG.Tweening;
using UnityEngine.EventSystems;
using QuariRen.Ads;

namespace QuariRen.Stick
{
    public class WinPopup : Popup
    {
        /// <summary>
        /// ShowUIBase picks by index: 0 and 1 are the random choices for the saved character, and 2
        /// (SIT_CELEBRATE) goes to the other, so the order here matters.
        /// </summary>
        private static readonly string[] WIN_ANIM_NAMES = new string[]
        {
            AnimationKeys.CELEBRATE_JUMPING_1, AnimationKeys.CELEBRATE_JUMPING_2,
            AnimationKeys.SIT_CELEBRATE, AnimationKeys.END_HELLO
        };

        /// <summary>
        /// Index 0 (HELLO_BLINK) is the unsaved character's loop; the saved one picks from indices
        /// 1 to 3.
        /// </summary>
        private static readonly string[] WIN_EMOTIONS = new string[] { AnimationKeys.HELLO_BLINK, AnimationKeys.EMOTION_HAPPY_BLINK, AnimationKeys.EMOTION_LOVE_BLINK, AnimationKeys.EMOTION_WINK_BLINK };
        [SerializeField]
        private GameObject btnNextGO;
        [SerializeField]
        private GameObject btnRestartGO;
        [SerializeField]
        private GameObject txtThankyou;
        [SerializeField]
        private GameObject txtComingSoon;

        /// <summary>
        /// One past the level just won; comparing it with the level count decides between the
        /// thank-you text and the next button.
        /// </summary>
        int nextLevelId;
        /// <summary>
        /// Guards OnNextLevelButtonClick. It becomes true once a click is handled, and also when no
        /// next level exists, so the button then does nothing; OnDisable clears it.
        /// </summary>
        bool isClickEnabled;

        [SerializeField]
        CanvasGroup canvasGroupCurrent;
        [SerializeField]
        CanvasGroup canvasGroupParentContinue;

        [SerializeField]
        private GameObject fireWork;

        /// <summary>
        /// Seconds the next button waits for a tap before the level list opens.
        /// </summary>
        private const float NORMAL_ACTIVE_TIME = 30f;

        /// <summary>
        /// Holds whichever delayed call is pending; ShowUIBase replaces it as each stage starts, so
        /// only the latest one can be killed.
        /// </summary>
        Tweener tweener;
        FullscreenAdsHiddenEvent adsHiddenEvent = null;

        /// <summary>
        /// Instance made by LoadLevelDataByNumber; OnClose destroys it.
        /// </summary>
        private GameObject nextLevelPrefab;

        private List<Spine.Animation> winAnimations;
        private List<Spine.Animation> emotionAnim;

        /// <summary>
        /// Chooses which of the two characters gets the random celebration and emotion.
        /// </summary>
        private bool isHim;

        /// <summary>
        /// The current level's character skeletons, male first; null when no level is loaded.
        /// </summary>
        private List<SkeletonAnimation> characters;

        /// <summary>
        /// Restores interactivity that OnClose and OnRestartGameButtonClick turn off, so a reopened
        /// popup accepts taps.
        /// </summary>
        private void OnEnable()
        {
            canvasGroupCurrent.interactable = true;
            canvasGroupParentContinue.interactable = true;
            // OnClose scales the popup out; it comes back at full size.
            transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Killing tweener stops only the latest pending call, such as the 30-second automatic
        /// opening of the level list.
        /// </summary>
        private void OnDisable()
        {
            if (tweener != null)
            {
                tweener.Kill();
                tweener = null;
            }
            adsHiddenEvent = null;
            isClickEnabled = false;
            // The buttons and fireworks come back one by one on the next showing.
            btnNextGO.SetActive(false);
            btnRestartGO.SetActive(false);
            fireWork.SetActive(false);
        }

        /// <summary>
        /// Must run before OnOpen, since ShowUIBase and OnOpen read both values; winning level id 4
        /// gives nextLevelId 5.
        /// </summary>
        public void SetLevelData(int currentLevelId, bool isSaveHim) {
            isHim = isSaveHim;
            nextLevelId = currentLevelId + 1;
        }

        public override void OnOpen()
        {
            ShowUIBase();
            if (LevelManager.Instance != null && FirebaseApp.DefaultInstance != null)
            {
                // Ids are zero-based as stored, so level id 0 logs finish_level_0_success.
                string eventName = "finish_level_" + LevelManager.Instance.CurrentLevel.id + "_success";
                FirebaseAnalytics.LogEvent(eventName);
            }

            // When level id 5 is won and there are 6 levels, nextLevelId 6 is not below 6, so the
            // thank-you text shows in place of the coming-soon text.
            if (nextLevelId >= LevelManager.Instance.Levels.Count) {
                txtThankyou.SetActive(true);
                txtComingSoon.SetActive(false);
            }

            // These lists are filled after ShowUIBase queues the character callback, so the
            // callback must run later or winAnimations is still empty. Without characters there
            // is nothing to animate.
            if (characters == null)
                return;
            winAnimations = new List<Spine.Animation>();

            foreach (var anim in WIN_ANIM_NAMES)
            {
                // Both characters' animations are looked up in the male's skeleton data, so every
                // name must exist there.
                winAnimations.Add(characters[0].skeletonDataAsset.GetSkeletonData(true).FindAnimation(anim));
            }

            emotionAnim = new List<Spine.Animation>();
            foreach (var anim in WIN_EMOTIONS)
            {
                emotionAnim.Add(characters[0].skeletonDataAsset.GetSkeletonData(true).FindAnimation(anim));
            }
        }

        void ShowUIBase()
        {
            // If no level is loaded or it has no JoyCharacterController, the chain yields null and
            // the animation step is skipped, while the buttons still appear.
            characters = GamePlayController.instance.currentLevel?.GetComponentInChildren<JoyCharacterController>()?.lstAnimation;
            if (characters != null) DOVirtual.DelayedCall(0, () => {
                // The list needs at least two skeletons.
                var male = characters[0];
                var female = characters[1];
                male.state.ClearTracks();
                male.skeleton.SetToSetupPose();
                // When the male was saved, Random.Range(0,6) gives 0 to 5 and %2 picks index 0 or
                // 1; otherwise he gets index 2.
                var setupPoseMaleTrack = male.state.SetAnimation(0, winAnimations[isHim ? Random.Range(0,6) %2 : 2 ], false);

                // Range(0,7) gives 0 to 6, %3 gives 0 to 2, and +1 gives 1 to 3; for example, 5
                // becomes 2 and then 3, EMOTION_WINK_BLINK.
                var randomEmotion = isHim ? (Random.Range(0,7) %3) + 1 : 0;
                // The emotion is queued on track 1 with a delay of the track 0 entry's TrackEnd
                // plus 0.01 seconds, loops, and mixes in over 0.5 seconds.
                var maleEmotionAnim = male.state.AddAnimation(1, emotionAnim[randomEmotion], true, setupPoseMaleTrack.TrackEnd + 0.01f);
                maleEmotionAnim.MixDuration = 0.5f;

                female.state.ClearTracks();
                female.skeleton.SetToSetupPose();
                // The female mirrors the male: she gets a random celebration and emotion when she
                // was saved, and SIT_CELEBRATE with HELLO_BLINK when he was.
                var setupPoseFemaleTrack = female.state.SetAnimation(0, winAnimations[isHim ? 2 : Random.Range(0, 6) % 2], false);
                var femaleEmotionAnim = female.state.AddAnimation(1, emotionAnim[isHim ? 0 : (Random.Range(0, 7) % 3) + 1], true, setupPoseFemaleTrack.TrackEnd + 0.01f);
                femaleEmotionAnim.MixDuration = 0.5f;
            });

            // After 1.5 seconds the restart button scales in from zero over 0.3 seconds.
            tweener = DOVirtual.DelayedCall(1.5f, () =>
            {
                btnRestartGO.SetActive(true);
                btnRestartGO.transform.localScale = Vector3.zero;
                btnRestartGO.transform.DOScale(1, 0.3f).SetEase(Ease.OutCubic);
                // This is the same test as in OnOpen; setting isClickEnabled here leaves the next
                // button inert when no level follows.
                if (nextLevelId >= LevelManager.Instance.Levels.Count)
                {
                    txtThankyou.SetActive(true);
                    txtThankyou.GetComponent<RectTransform>().localScale = Vector3.zero;
                    txtThankyou.GetComponent<RectTransform>().DOScale(1, 0.3f);
                    DOVirtual.DelayedCall(0.15f, () =>
                    {
                        // The text shrinks to 0.1 and back once, in two 0.15-second yoyo loops,
                        // starting 0.15 seconds into the 0.3-second grow tween.
                        txtThankyou.GetComponent<RectTransform>().DOScale(0.1f, 0.15f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear);
                    });

                    isClickEnabled = true;
                }
                else
                {
                    fireWork.SetActive(true);
                    // Fireworks start at 1.5 seconds, and the next button appears 1.15 seconds
                    // later, at 2.65 seconds after opening.
                    tweener = DOVirtual.DelayedCall(1.15f, () =>
                    {
                        btnNextGO.SetActive(true);
                        // Replaces the stored tweener; if the player does nothing for
                        // NORMAL_ACTIVE_TIME seconds, the level list opens.
                        tweener = DOVirtual.DelayedCall(NORMAL_ACTIVE_TIME, GameEvent.Popups.TriggerOpenLevelList);
                        btnNextGO.transform.localScale = Vector3.zero;
                        btnNextGO.transform.DOScale(1, 0.3f).SetEase(Ease.OutCubic);
                    });
                }
            });
        }

        private void PreloadNextLevel()
        {
            // The prefab after the next one is loaded only to read its name; the next level's
            // prefab is then instanced under that name. For example, nextLevelId 5 loads number 6
            // for the name and instances number 5.
            LoadLevelDataByNumber(nextLevelId + 1, false, (prefab) => {
                var prefabName = prefab.name;
                LoadLevelDataByNumber(nextLevelId, true, (p) => {
                    p.name = prefabName;
                });
            });
        }

        /// <summary>
        /// Loads the level prefab of this number; when asked to, a copy of it is made and kept
        /// until the popup closes.
        /// </summary>
        private void LoadLevelDataByNumber(int number, bool isInstance, System.Action<GameObject> onLoaded)
        {
            // The path is ObjTag.LevelPath followed by the number; Resources.Load returns null
            // when nothing is at that path.
            GameObject prefab = Resources.Load<GameObject>(ObjTag.LevelPath + number);
            // The assignment inside the conditional stores the instance in nextLevelPrefab before
            // passing it on; when isInstance is false, the loaded asset itself is passed.
            onLoaded(isInstance ? (nextLevelPrefab = Instantiate(prefab)) : prefab);
        }

        public override void OnClose()
        {
            // The 0.3-second scale-out matches the delay below, so the level instance is destroyed
            // once the popup has shrunk, and unused assets are released 0.1 seconds after that.
            transform.DOScale(0, 0.3f).SetEase(Ease.InCubic);
            canvasGroupCurrent.interactable = false;

            DOVirtual.DelayedCall(0.3f, () =>
            {
                if (nextLevelPrefab != null) {
                    Destroy(nextLevelPrefab);
                }
                
                DOVirtual.DelayedCall(0.1f, () => Resources.UnloadUnusedAssets());
            });
        }

        public void OnNextLevelButtonClick()
        {
            // Acts only when the current level is not the last one and no click is in progress;
            // with 10 levels, current id 9 does nothing.
            if (LevelManager.Instance.CurrentLevel.id < LevelManager.Instance.Levels.Count - 1 && !isClickEnabled)
            {
                isClickEnabled = true;
                // With an ad shown, advancing is deferred to the hidden handler; otherwise it
                // happens at once.
                EventDispatcher.AddListener<FullscreenAdsHiddenEvent>(OnFullscreenAdsHidden);
                if (AdManagerFactory.GetAdManager().ShowInterstitialAd())
                {
                    adsHiddenEvent = OnFullscreenAdsHidden;
                }
                else
                {
                    // When no ad shows, the handler runs directly and removes the listener that
                    // was just added, so the level advances only through this one path.
                    OnFullscreenAdsHidden();
                }
            }
        }

        void ProcessNextLevel()
        {
            // The next level becomes the current one and is saved, so it survives a restart.
            LevelManager.Instance.UnlockLevel(nextLevelId);
        }

        private void OnFullscreenAdsHidden()
        {
            // Removing the listener first means a later hidden event does not advance the level
            // again.
            EventDispatcher.RemoveListener<FullscreenAdsHiddenEvent>(OnFullscreenAdsHidden);
            ProcessNextLevel();
            Hide();
            GamePlayController.instance.ReloadCurrentLevel();
        }

        public void OnRestartGameButtonClick()
        {
            // Blocks this popup's buttons while it closes; the level is played again in its place.
            canvasGroupParentContinue.interactable = false;

            Hide();
            GamePlayController.instance.RestartCurrentLevel();
        }

        private bool ReturnActiveBtnNext()
        {
            // True only when a next level exists and unlocked_level is above 21.
            var isActive = (nextLevelId < LevelManager.Instance.Levels.Count && GameManager.instance.userData.unlocked_level > 21);

            return isActive;
        }
    }
}
