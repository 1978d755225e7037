/*
 * Runs the fail screen. It slides a game-over panel in, then either offers a rewarded-ad continue
 * or goes straight to the restart path. OnOpen decides whether continue is allowed and starts the
 * slide. When the delayed tween finishes, OnGameOverAnimCompleted either shows the ad-continue
 * panel with a pulsing label or selects the No button. A reward counts only when it follows the
 * watch-video click, and then play continues and the popup hides. The No button shows an
 * interstitial and restarts the level once the interstitial is hidden. Ad-manager and restart
 * events are hooked in OnEnable and unhooked in OnDisable.
 */
using System;
using DG.Tweening;
using I2.Loc;
using QuariRen.Ads;
using UnityEngine;
using UnityEngine.UI;

namespace QuariRen.Stick
{
    public class FailPopup : Popup
    {
        /// <summary>
        /// Seconds written into timeCounterFloat by PrepareToContinue.
        /// </summary>
        private const float PRELOAD_TIME = 1f;

        [SerializeField] private GameObject gameOverObject;
        [SerializeField] private CanvasGroup canvasGroupParentContinue;
        [SerializeField] private GameObject ParentFailLoadAds;
        [SerializeField] private GameObject iconLoading;
        [SerializeField] private GameObject iconWatchvideo;
        [SerializeField] private Image ContinueImage;
        [SerializeField] private Text ContinueText;
        [SerializeField] private Button continueButton;
        [SerializeField] private Button noButton;
        [SerializeField] private Text videoText;
        [SerializeField] private NoAdsPopup noAdsPopup;

        /// <summary>
        /// Set true only by the watch-video click. It is cleared after every reward event and by
        /// each ContinueCurrentStage call.
        /// </summary>
        bool isClickReward = false;

        int timeCounter;
        float timeCounterFloat;
        
        /// <summary>
        /// Pulse tween on the Continue label's font size. It loops with no end, so OnDisable kills
        /// it.
        /// </summary>
        private Tweener buttonTweener;
        
        private bool shouldShowContinue;
        private bool isTimeCoundown;
        /// <summary>
        /// Callback chain run after the No button's interstitial is hidden. OnNoButtonClicked
        /// builds it.
        /// </summary>
        private FullscreenAdsHiddenEvent adsHiddenEvent;
        private UnityEngine.UI.Navigation navigation;
        private ViewAdsButton viewAdsButton;
        
        private Vector2 gameOverStartPos;
        private Vector2 gameOverEndPos;

        private void InitPositions(RectTransform curRectTransform)
        {
            // Start and end give a slide of 30 units right and 1450 units down.
            gameOverStartPos = new Vector2(-30, 1950);
            gameOverEndPos = new Vector2(0, 500);

            gameOverObject.GetComponent<RectTransform>().anchoredPosition = gameOverStartPos;
        }
        /// <summary>
        /// Makes OnEnable place the panel only on the first enable. ShowGameOverAnim places it
        /// again on every open.
        /// </summary>
        private bool posInitialized = false;

        private void OnEnable()
        {
            GameEvent.Gameplay.RestartCurrentLevelEvent += AttemptToRestartLevel;
            
            // These four ad-manager handlers are removed in OnDisable, so rewards reach only an
            // enabled popup.
            AdManagerFactory.GetAdManager().RewardedAdsContinue += OnRewardAdsContinue;
            AdManagerFactory.GetAdManager().RewardedAdShowFailed += OnRewardedShowFail;
            AdManagerFactory.GetAdManager().RewardedAdReady += OnRewardedAdsReady;
            AdManagerFactory.GetAdManager().RewardedAdDismissed += OnRewardedDismissed;
            
            RectTransform rt = gameOverObject.GetComponent<RectTransform>();
            if (!posInitialized)
            {
                InitPositions(rt);
                posInitialized = true;
            }
        }

        private void OnDisable()
        {
            GameEvent.Gameplay.RestartCurrentLevelEvent -= AttemptToRestartLevel;
            
            AdManagerFactory.GetAdManager().RewardedAdsContinue -= OnRewardAdsContinue;
            AdManagerFactory.GetAdManager().RewardedAdShowFailed -= OnRewardedShowFail;
            AdManagerFactory.GetAdManager().RewardedAdReady -= OnRewardedAdsReady;
            AdManagerFactory.GetAdManager().RewardedAdDismissed -= OnRewardedDismissed;

            buttonTweener?.Kill();
            // A restart that ran leaves no pending handler, so No restarts again on the next fail.
            adsHiddenEvent = null;
        }

        public override void OnOpen()
        {
            // A rewarded ad starts loading at once unless the RemoveAd preference is 1. An unset
            // key reads as 0, so loading happens by default.
            if (PlayerPrefs.GetInt("RemoveAd") != 1)
                AdManagerFactory.GetAdManager().LoadRewardedVideoAd();

            // Continue is offered only while the fail count on the level is below 30 and the
            // current stage is below 50; both must hold.
            shouldShowContinue = GameManager.instance.userData.fail_count_on_current_level < 30;
            // For example, 12 fails on stage 50 gives false, and so do 30 fails on stage 3.
            shouldShowContinue &= GamePlayController.instance.currentLevel.currentStage < 50;
            continueButton.gameObject.SetActive(shouldShowContinue);
            // The offer from an earlier showing is hidden until this one makes it.
            ParentFailLoadAds.SetActive(false);

            ShowGameOverAnim();
        }

        #region GameOverAnim

        private void ShowGameOverAnim()
        {
            RectTransform rt = gameOverObject.GetComponent<RectTransform>();
            // Placing the panel at the start on each open lets it slide in again after OnClose has
            // moved it back.
            InitPositions(rt);
            rt.anchoredPosition = gameOverStartPos;

            // Moves the panel to its end over 0.5 s after a 2 s wait, so the continue or restart
            // choice appears 2.5 s after OnOpen.
            DOTween.To(
                () => rt.anchoredPosition,
                (v) => rt.anchoredPosition = v,
                gameOverEndPos,
                0.5f
            ).SetEase(Ease.OutCubic)
            .SetDelay(2f)
            .OnComplete(OnGameOverAnimCompleted);
        }

        private void OnGameOverAnimCompleted()
        {
            // The flag is read here, not at open. A restart event during the 2.5 s slide therefore
            // sends this to the No path.
            if (shouldShowContinue)
            {
                ParentFailLoadAds.SetActive(true);
                iconLoading.SetActive(true);
                iconWatchvideo.SetActive(false);
                AdManagerFactory.GetAdManager().LoadRewardedVideoAd();
                // Hides the Continue button and clears the continue and reward flags, so only a
                // later watch-video click can make a reward count.
                ContinueCurrentStage();
                // Pulses the label between font sizes 100 and 110 every half second, back and
                // forth with no end (-1 loops).
                buttonTweener = DOTween.To(
                    wrapper => ContinueText.fontSize = (int)wrapper,
                    100,
                    110,
                    0.5f
                ).SetLoops(-1, LoopType.Yoyo);

                // With navigation off, keyboard or pad input cannot move the selection away from
                // the selected button.
                navigation.mode = UnityEngine.UI.Navigation.Mode.None;
                continueButton.navigation = navigation;
                continueButton.Select();
            }
            else
            {
                // Sets only the flags. The restart itself waits for the No button and its
                // interstitial.
                AttemptToRestartLevel();

                navigation.mode = UnityEngine.UI.Navigation.Mode.None;
                continueButton.navigation = navigation;
                noButton.navigation = navigation;
                noButton.Select();
            }
        }

        #endregion

        #region Continue

        /// <summary>
        /// Also runs on the restart-current-level event while the popup is enabled.
        /// </summary>
        private void AttemptToRestartLevel()
        {
            isTimeCoundown = true;
            shouldShowContinue = false;
        }
        
        private void AttemptToContinueCurrentStage()
        {
            ShowContinueStage();
        }

        /// <summary>
        /// Hides the popup before the gameplay controller restarts. It runs as the interstitial's
        /// hidden callback.
        /// </summary>
        private void RestartLevel()
        {
            OnOpenContinue(false);
            isTimeCoundown = false;
            Hide();
            GamePlayController.instance.RestartCurrentLevel();
        }

        public void OnOpenContinue(bool isSaveHer)
        {
        }

        private void ShowContinueStage()
        {
            ContinueText.text = LocalizationManager.GetTranslation("Continue");
        }

        private void FixedUpdate()
        {
            // Spins the loading icon 720 degrees per second about negative z. At a 0.02 s fixed
            // step, that is 14.4 degrees per tick.
            if (iconLoading.activeInHierarchy)
            {
                iconLoading.transform.Rotate(0f, 0f, -720f * Time.fixedDeltaTime);
            }
        }

        #endregion

        public override void OnClose()
        {
            RectTransform rt = gameOverObject.GetComponent<RectTransform>();
            // Slides the panel back to its start over 0.5 s while the base close runs.
            DOTween.To(() => rt.anchoredPosition, (v) => rt.anchoredPosition = v, gameOverStartPos, 0.5f);
            base.OnClose();
        }

        #region Continue
        private void ContinueCurrentStage()
        {
            PrepareToContinue();
            isTimeCoundown = true;
            shouldShowContinue = false;
            isClickReward = false;
        }

        private void PrepareToContinue()
        {
            continueButton.gameObject.SetActive(false);
            timeCounterFloat = PRELOAD_TIME;
            AdManagerFactory.GetAdManager().LoadRewardedVideoAd();
        }
        #endregion
        
        #region Others
        private void OnFullscreenAdsHidden()
        {
            adsHiddenEvent -= OnFullscreenAdsHidden;
        }

        /// <summary>
        /// With no pending callback, restart is queued. With one pending, restart is taken off and
        /// a self-removing handler is put in its place. The chain is then passed to ShowInterAd.
        /// </summary>
        public void OnNoButtonClicked()
        {
            if (adsHiddenEvent != null)
            {
                adsHiddenEvent -= RestartLevel;
                adsHiddenEvent += OnFullscreenAdsHidden;
            }
            else
            {
                adsHiddenEvent += RestartLevel;
            }
            
            ShowInterAd(adsHiddenEvent);
        }

        /// <summary>
        /// Shows an interstitial through the ad manager and runs the callback once it is hidden,
        /// or at once when none is ready.
        /// </summary>
        private void ShowInterAd(FullscreenAdsHiddenEvent callback)
        {
            // Declared before it is assigned so the lambda can remove itself from the dispatcher.
            // This keeps the callback to one run per show.
            FullscreenAdsHiddenEvent onHidden = null;
            onHidden = () =>
            {
                EventDispatcher.RemoveListener(onHidden);
                callback();
            };
            EventDispatcher.AddListener(onHidden);
            // A false return means no interstitial was shown, so the callback runs right away.
            if (!AdManagerFactory.GetAdManager().ShowInterstitialAd())
                onHidden();
        }
        
        /// <summary>
        /// isClickReward marks that the reward came from this button; OnRewardAdsContinue ignores
        /// rewards without it. Without a rewarded ad ready, the no-ads notice shows instead.
        /// </summary>
        public void OnWatchVideoContinueButtonClick()
        {
            timeCounter = 10;
            // Swaps the loading spinner for the watch-video icon.
            iconLoading.SetActive(false);
            iconWatchvideo.SetActive(true);
            // Clears isClickReward before the line below sets it. The order makes this click the
            // one a reward is matched against.
            ContinueCurrentStage();
            isClickReward = true;
            if (!AdManagerFactory.GetAdManager().ShowAdsToContinue())
                OnShowPopupNoAds();
        }

        /// <summary>
        /// Clears the countdown flag and opens the no-ads popup, which calls OnHidePopupNoAds when
        /// it hides.
        /// </summary>
        private void OnShowPopupNoAds()
        {
            OnOpenContinue(false);
            isTimeCoundown = false;
            noAdsPopup.gameObject.SetActive(true);
            noAdsPopup.Show(OnHidePopupNoAds);
        }

        private void OnHidePopupNoAds()
        {
            // Turns clicks on the continue panel back on and shows this popup again.
            canvasGroupParentContinue.blocksRaycasts = true;
            Show();
        }
        #endregion
        
        #region Event Handlers
        private void OnRewardAdsContinue(object sender, EventArgs e)
        {
            if (isClickReward)
            {
                GameEvent.Gameplay.TriggerPlayerContinue(true);
                // Reloads a rewarded ad after a counted reward so that another one starts loading.
                AdManagerFactory.GetAdManager().LoadRewardedVideoAd();
                Hide();
            }
            isClickReward = false;
        }

        private void OnRewardedShowFail(object sender, EventArgs e)
        {
        }

        private void OnRewardedDismissed(object sender, EventArgs e)
        {
        }

        private void OnRewardedAdsReady(object sender, EventArgs e)
        {
        }
        #endregion

    }
}
