using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Firebase;
using Firebase.Analytics;
using Spine.Unity;
using Spine;
using DG.Tweening;
using UnityEngine.EventSystems;

namespace QuariRen.Stick
{
    public class WinPopup : Popup
    {
        private static readonly string[] WIN_ANIM_NAMES = new string[]
        {
            AnimationKeys.CELEBRATE_JUMPING_1, AnimationKeys.CELEBRATE_JUMPING_2,
            AnimationKeys.SIT_CELEBRATE, AnimationKeys.END_HELLO
        };

        /// <summary>
        /// Index 0 is reserved for whichever character was not saved; indices 1 to 3 are the random
        /// pool for the saved one.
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

        int nextLevelId;
        /// <summary>
        /// Guards the next button so the level advances at most once per showing; reset in
        /// OnDisable.
        /// </summary>
        bool isClickEnabled;

        [SerializeField]
        CanvasGroup canvasGroupCurrent;
        [SerializeField]
        CanvasGroup canvasGroupParentContinue;

        [SerializeField]
        private GameObject fireWork;

        Tweener tweener;
        /// <summary>
        /// A stored handler here is only cleared, never invoked, in this class.
        /// </summary>
        FullscreenAdsHiddenEvent adsHiddenEvent = null;

        private Navigation navigation;

        private GameObject nextLevelPrefab;

        private List<Spine.Animation> winAnimations;
        private List<Spine.Animation> emotionAnim;

        private bool isHim;

        private void OnEnable()
        {
            canvasGroupCurrent.interactable = true;
            canvasGroupParentContinue.interactable = true;
            navigation = Navigator.services.navigation;
        }

        private void OnDisable()
        {
            if (tweener != null)
            {
                tweener.Kill();
                tweener = null;
            }
            adsHiddenEvent = null;
            isClickEnabled = false;
        }

        /// <summary>
        /// Must be called before OnOpen, since both the thank-you check and the delayed button
        /// reveal read nextLevelId.
        /// </summary>
        public void SetLevelData(int currentLevelId, bool isSaveHim) {
            isHim = isSaveHim;
            // Example: winning level 4 gives nextLevelId 5.
            nextLevelId = currentLevelId + 1;
        }

        public override void OnOpen()
        {
            ShowUIBase();
            DataKeys.savedUser.boardGame.isCompleteInFirstTry = false;
            if (DataKeys.Instance != null && FirebaseApp.DefaultInstance != null)
            {
                string eventName = FirebaseKeys.FinishLevelEvent(DataKeys.Instance.CurrentLevel) + "_success";
                StatisticsController.Instance.SendEvent(StatisticsController.ConvertToValidFirebaseString(eventName));
            }

            // When no level follows, the thank-you text replaces coming-soon; the next button is
            // never shown on this path.
            if (nextLevelId >= DataKeys.Instance.TotalLevelNumber) {
                txtThankyou.SetActive(true);
                txtComingSoon.SetActive(false);
            }

            // These lists are filled after ShowUIBase queues the character callback, so the
            // callback must run later or winAnimations is still empty.
            winAnimations = new List<Spine.Animation>();

            foreach (var anim in WIN_ANIM_NAMES)
            {
                winAnimations.Add(ResourceHandler.skeletonDataAssetFocus.GetSkeletonData(true).FindAnimation(anim));
            }

            emotionAnim = new List<Spine.Animation>();
            foreach (var anim in WIN_EMOTIONS)
            {
                emotionAnim.Add(ResourceHandler.skeletonDataAssetFocus.GetSkeletonData(true).FindAnimation(anim));
            }
        }

        void ShowUIBase()
        {
            Scene_Game.Instance.SetActionCharacter(() => {
                Scene_Game.Instance.BgManager.isLoading = false;
                Scene_Game.Instance.CharacterMale.state.ClearTracks();
                Scene_Game.Instance.CharacterMale.skeleton.SetToSetupPose();
                // Random.Range(0,6) % 2 picks index 0 or 1 (a jumping celebration); the unsaved
                // character always gets index 2, sitting.
                var setupPoseMaleTrack = Scene_Game.Instance.CharacterMale.state.SetAnimation(0, winAnimations[isHim ? Random.Range(0,6) %2 : 2 ], false);

                // (Random.Range(0,7) % 3) + 1 yields 1, 2 or 3, never 0; values 0..6 map to
                // 1,2,3,1,2,3,1, so emotion 1 is slightly more likely.
                var randomEmotion = isHim ? (Random.Range(0,7) %3) + 1 : 0;
                // Emotion loops on track 1 and starts 0.01s after track 0 ends, so it follows the
                // celebration instead of cutting it.
                var maleEmotionAnim = Scene_Game.Instance.CharacterMale.state.AddAnimation(1, emotionAnim[randomEmotion], true, setupPoseMaleTrack.TrackEnd + 0.01f);
                maleEmotionAnim.MixDuration = 0.5f;

                Scene_Game.Instance.CharacterFemale.state.ClearTracks();
                Scene_Game.Instance.CharacterFemale.skeleton.SetToSetupPose();
                var setupPoseFemaleTrack = Scene_Game.Instance.CharacterFemale.state.SetAnimation(0, winAnimations[isHim ? 2 : Random.Range(0, 6) % 2], false);
                var femaleEmotionAnim = Scene_Game.Instance.CharacterFemale.state.AddAnimation(1, emotionAnim[isHim ? 0 : (Random.Range(0, 7) % 3) + 1], true, setupPoseFemaleTrack.TrackEnd + 0.01f);
                femaleEmotionAnim.MixDuration = 0.5f;
            });

            Scene_Game.SetHUDViewActive(false);
            Scene_Game.SetLeftRightButtonInteractable(false);
            // Buttons appear only after 1.5s so the celebration plays first; the tweener is kept
            // so OnDisable can cancel it.
            tweener = Utilities.DelayExecute(1.5f, () =>
            {
                btnRestartGO.SetActive(true);
                Utilities.UIDOFlyIn(btnRestartGO, LeanTweenType.easeOutCubic);
                // Last level: no fireworks or next button, and clicks are locked at once by
                // setting isClickEnabled.
                if (nextLevelId >= DataKeys.Instance.TotalLevelNumber)
                {
                    txtThankyou.SetActive(true);
                    txtThankyou.GetComponent<RectTransform>().localScale = Vector3.zero;
                    txtThankyou.GetComponent<RectTransform>().DOScale(1, 0.3f);
                    Utilities.DelayExecute(0.15f, () =>
                    {
                        // Two yoyo loops scale to 0.1 and back to 1 over 0.3s, a quick pulse after
                        // the pop-in.
                        txtThankyou.GetComponent<RectTransform>().DOScale(0.1f, 0.15f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear);
                    });

                    isClickEnabled = true;
                }
                else
                {
                    fireWork.SetActive(true);
                    Utilities.DelayExecute(1.15f, () =>
                    {
                        btnNextGO.SetActive(true);
                        // Replaces the stored tweener; if the player does nothing for
                        // NormalActiveTime seconds, the level list opens. The seconds are cast to
                        // int before the *1000, so fractions are dropped.
                        tweener = Utilities.WaitAndKill(this.gameObject, (int)Navigator.services.mainFSM.NormalActiveTime * 1000, () =>
                        {
                            navigation.EnqueueURIPattern(URIPatterns.PATTERN_LEVELS, false, true);
                            navigation.NavigateToNextURI();
                        });
                        Utilities.UIDOFlyIn(btnNextGO, LeanTweenType.easeOutCubic);
                    });
                }
            });

            navigation.DisableBackButton(true, 0);
        }

        /// <summary>
        /// Loads the level after next first and then the next one, renaming the latter to the
        /// former's prefab name.
        /// </summary>
        private void PreloadNextLevel()
        {
            LoadLevelDataByNumber(nextLevelId + 1, false, (prefab) => {
                var prefabName = prefab.name;
                LoadLevelDataByNumber(nextLevelId, true, (p) => {
                    p.name = prefabName;
                });
            });
        }

        public override void OnClose()
        {
            CommonAnimation.AnimationOut(gameObject, LeanTweenType.easeInCubic);
            canvasGroupCurrent.interactable = false;

            // Waits 0.3s so the out animation can finish before resources are released; unloading
            // runs 0.1s after the destroy.
            Utilities.DelayExecute(0.3f, () =>
            {
                if (nextLevelPrefab != null) {
                    ResourceHandler.ClearLevelResources(nextLevelPrefab);
                    Destroy(nextLevelPrefab);
                }
                
                Utilities.DelayExecute(0.1f, () => ResourceHandler.UnloadUnusedAssets());
            });
        }

        public void OnNextLevelButtonClick()
        {
            // Acts only when another level exists and no click is yet handled.
            if (DataKeys.Instance.CurrentLevel < DataKeys.Instance.TotalLevelNumber - 1 && !isClickEnabled)
            {
                // With an ad ready, advancing is deferred to the hidden handler; otherwise it
                // happens at once.
                if (AdsSDK.Instance.IsFullscreenAvailable())
                {
                    adsHiddenEvent = OnFullscreenAdsHidden;
                }
                else
                {
                    OnFullscreenAdsHidden();
                }
                isClickEnabled = true;
                
            }
        }

        void ProcessNextLevel()
        {
            // The new index is also written to PlayerPrefs so it survives a restart.
            DataKeys.Instance.CurrentLevel++;
            PlayerPrefs.SetInt(DataKeys.LEVEL_ID, DataKeys.Instance.CurrentLevel);
        }

        private void OnFullscreenAdsHidden()
        {
            ProcessNextLevel();
        }

        public void OnRestartGameButtonClick()
        {
            // Blocks this popup's buttons while the replay popup is open; its close callback
            // restores them and the in animation.
            canvasGroupParentContinue.interactable = false;

            CommonAnimation.AnimationOut(gameObject, LeanTweenType.easeInCubic);

            var replayPopup = PopupManager.CreateReplayPopup().gameObject;
            replayPopup.GetComponent<ReplayPopup>().SetParentParameters(lastPosition, () =>
            {
                CommonAnimation.AnimationIn(gameObject);
                canvasGroupParentContinue.interactable = true;
            });
        }

        private bool ReturnActiveBtnNext()
        {
            // True only when a later level exists and the saved level is past 21.
            var isActive = (nextLevelId < DataKeys.Instance.TotalLevelNumber && PlayerPrefs.GetInt(DataKeys.LEVEL_ID) > 21);

            return isActive;
        }
    }
}
