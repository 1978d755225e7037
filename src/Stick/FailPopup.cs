using System;
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

namespace QuariRen.Stick
{
    public class FailPopup : Popup
    {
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

        bool isClickReward = false;

        int timeCounter;
        float timeCounterFloat;
        
        private Tweener buttonTweener;
        
        private bool shouldShowContinue;
        private bool isTimeCoundown;
        private FullscreenAdsHiddenEvent adsHiddenEvent;
        private UnityEngine.UI.Navigation navigation;
        private ViewAdsButton viewAdsButton;
        
        private Vector2 gameOverStartPos;
        private Vector2 gameOverEndPos;

        /// <summary>
        /// The passed transform is not used; positions are fixed values.
        /// </summary>
        private void InitPositions(RectTransform curRectTransform)
        {
            gameOverStartPos = new Vector2(-30, 1950);
            gameOverEndPos = new Vector2(0, 500);

            gameOverObject.GetComponent<RectTransform>().anchoredPosition = gameOverStartPos;
        }
        /// <summary>
        /// Starting positions are applied once on first enable; ShowGameOverAnim resets them on
        /// every open anyway.
        /// </summary>
        private bool posInitialized = false;

        private void OnEnable()
        {
            ActionManager.OnCurLevel += AttemptToRestartLevel;
            
            RewardedAdsController.Instance.OnRewardedAdsEarned += OnRewardAdsContinue;
            RewardedAdsController.Instance.OnRewardedAdsShowFail += OnRewardedShowFail;
            RewardedAdsController.Instance.OnRewardedAdsReady += OnRewardedAdsReady;
            RewardedAdsController.Instance.OnRewardedAdsDismissed += OnRewardedDismissed;
            
            RectTransform rt = gameOverObject.GetComponent<RectTransform>();
            if (!posInitialized)
            {
                InitPositions(rt);
                posInitialized = true;
            }
        }

        private void OnDisable()
        {
            ActionManager.OnCurLevel -= AttemptToRestartLevel;
            
            RewardedAdsController.Instance.OnRewardedAdsEarned -= OnRewardAdsContinue;
            RewardedAdsController.Instance.OnRewardedAdsShowFail -= OnRewardedShowFail;
            RewardedAdsController.Instance.OnRewardedAdsReady -= OnRewardedAdsReady;
            RewardedAdsController.Instance.OnRewardedAdsDismissed -= OnRewardedDismissed;

            buttonTweener?.Kill();
        }

        public override void OnOpen()
        {
            if (PlayerPrefs.GetInt("RemoveAd") != 1)
                RewardedAdsController.Instance.LoadRewardedAds();

            // Continue is offered only while HelpIndex is below 30 and the stage config ID is
            // below 50; both must hold.
            shouldShowContinue = curRepo.GetData().HelpIndex < 30;
            shouldShowContinue &= ConfigsManager.Instance.GetStickBallConfig().StageConfigID < 50;
            continueButton.gameObject.SetActive(shouldShowContinue);

            ShowGameOverAnim();
            
            // This hides the continue button again and clears shouldShowContinue, so it runs after
            // the button visibility was set from the flag.
            ContinueCurrentStage();
            
            ActionManager.ON_OPEN_POPUP?.Invoke(PopupName.FailPopup);
        }

        #region GameOverAnim

        private void ShowGameOverAnim()
        {
            RectTransform rt = gameOverObject.GetComponent<RectTransform>();
            InitPositions(rt);
            rt.anchoredPosition = gameOverStartPos;

            // The banner waits 2 s, then slides from (-30, 1950) to (0, 500) over 0.5 s.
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
            // shouldShowContinue is cleared by ContinueCurrentStage during OnOpen, so when this
            // runs it reads false unless something set it again.
            if (shouldShowContinue)
            {
                ParentFailLoadAds.SetActive(true);
                iconLoading.SetActive(true);
                iconWatchvideo.SetActive(false);
                RewardedAdsController.Instance.LoadRewardedAds();
                ContinueCurrentStage();
                // Pulses the continue text between font sizes 100 and 110 forever; the tween is
                // killed in OnDisable.
                buttonTweener = DOTween.To(
                    wrapper => ContinueText.fontSize = (int)wrapper,
                    100,
                    110,
                    0.5f
                ).SetLoops(-1, LoopType.Yoyo);

                // Navigation is turned off and focus placed on one button so pointer or key focus
                // lands on it directly.
                navigation.mode = UnityEngine.UI.Navigation.Mode.None;
                continueButton.navigation = navigation;
                continueButton.Select();
                FPointerManager.instance.SetCurrentSelectedObject(continueButton.gameObject);
            }
            else
            {
                AttemptToRestartLevel();

                navigation.mode = UnityEngine.UI.Navigation.Mode.None;
                continueButton.navigation = navigation;
                noButton.navigation = navigation;
                noButton.Select();
                FPointerManager.instance.SetCurrentSelectedObject(noButton.gameObject);
            }
        }

        #endregion

        #region Continue

        private void AttemptToRestartLevel()
        {
            isTimeCoundown = true;
            shouldShowContinue = false;
        }
        
        private void AttemptToContinueCurrentStage()
        {
            ShowContinueStage();
        }

        private void RestartLevel()
        {
            viewAdsButton.OnOpenContinue(false);
            viewAdsButton.IsCountdown = false;
            OnClose();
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
            if (iconLoading.activeInHierarchy)
            {
                // Spins at 720 degrees per second, clockwise, scaled by the fixed step.
                iconLoading.transform.Rotate(0f, 0f, -720f * Time.fixedDeltaTime);
            }
        }

        #endregion

        public override void OnClose()
        {
            // Slides the banner back to its start position over 0.5 s before the base close.
            NextWinUI?.Invoke();

            RectTransform rt = gameOverObject.GetComponent<RectTransform>();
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
            // Resets the preload timer to PRELOAD_TIME, 1 second.
            timeCounterFloat = PRELOAD_TIME;
            RewardedAdsController.Instance.LoadRewardedAds();
        }
        #endregion
        
        #region Others
        private void OnFullscreenAdsHidden()
        {
            adsHiddenEvent -= OnFullscreenAdsHidden;
        }

        /// <summary>
        /// When a handler is already attached, RestartLevel is swapped for a handler that only
        /// detaches itself, so a repeated tap does not queue a second restart.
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
            
            FAds.Instance.ShowInterAd(adsHiddenEvent);
        }
        
        /// <summary>
        /// isClickReward marks that the reward came from this button; OnRewardAdsContinue ignores
        /// rewards without it.
        /// </summary>
        public void OnWatchVideoContinueButtonClick()
        {
            // ContinueCurrentStage below also clears isClickReward, so it is false again by the
            // time this returns.
            timeCounter = 10;
            isClickReward = true;
            iconLoading.SetActive(false);
            iconWatchvideo.SetActive(true);
            ContinueCurrentStage();
        }

        private void OnShowPopupNoAds()
        {
            viewAdsButton.OnOpenContinue(false);
            viewAdsButton.IsCountdown = false;
            PopupReference.OpenPopup(PopupName.NoAdsPopup, ConfigsManager.Instance.GetStickBallConfig().StageConfigID);
            
        }

        private void OnHidePopupNoAds()
        {
            canvasGroupParentContinue.blocksRaycasts = true;
            // Reopens this popup after the no-ads popup closes, with raycasts enabled again.
            PopupReference.OpenPopup(PopupName.FailPopup);
        }
        #endregion
        
        #region Event Handlers
        /// <summary>
        /// The flag is cleared after every earned reward, so one click allows at most one continue.
        /// </summary>
        private void OnRewardAdsContinue(object sender, EventArgs e)
        {
            if (isClickReward)
            {
                ActionManager.PLAYER_CONTINUE.Invoke(true);
                RewardedAdsController.Instance.LoadRewardedAds();
                OnClose();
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
