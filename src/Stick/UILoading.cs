using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace QuariRen.Stick
{
    public class UILoading : MonoBehaviour
    {
        [SerializeField]
        private Slider loadingBar;
        [SerializeField]
        private GameObject gameTitle;

        private FinishLoadingEvent finishLoadingEvent;
        private Tweener tweenerGameTitle;
        private Tweener tweenerLoadingBar;
        private bool shouldSendFinishSignal;

        public bool ShouldSendFinishSignal
        {
            set
            {
                shouldSendFinishSignal = value;
            }
        }

        private void OnEnable()
        {
            if (ScreenOrientationHandler.Instance == null || !ScreenOrientationHandler.Instance.CheckScreenOrientationScalingObject("UILoading"))
            {
                var screenOrientationScalingObject = ScreenOrientationHandler.CreateScreenOrientationScalingObject("UILoading");
                screenOrientationScalingObject.transform.SetParent(gameObject.transform);
                screenOrientationScalingObject.transform.SetSiblingIndex(0);
            }

            var screenOrientation = ScreenOrientationHandler.Instance.CurrentOrientation;
            ScreenOrientationScalingObject.SetSize(gameObject, screenOrientation);
        }

        private void Start()
        {
            Navigator.services.navigation.DisableBackButton(true);
            SoundHandler.PlayMainMusic();
            StartUIAnims();
        }

        private void StartUIAnims()
        {
            loadingBar.value = 0;
            gameTitle.transform.localPosition = new Vector3(gameTitle.transform.localPosition.x, gameTitle.transform.localPosition.y - 600, 0);
            tweenerGameTitle = gameTitle.GetComponent<RectTransform>().DOLocalMove(new Vector3(gameTitle.transform.localPosition.x, 0, 0), ConstKeys.LOADING_DURATION).SetDelay(1.0f);
            tweenerLoadingBar = DOTween.To(() => loadingBar.value, (updatedValue) =>
            {
                float toValue = Mathf.Min(1, updatedValue);
                loadingBar.value = toValue;

                if (toValue >= 1)
                {
                    if (finishLoadingEvent != null)
                    {
                        finishLoadingEvent();
                    }
                    else
                    {
                        shouldSendFinishSignal = true;
                    }
                }
            }, 1, ConstKeys.LOADING_DURATION).SetEase(Ease.Linear);
            tweenerLoadingBar.ForceInit();

#if !DEBUG
            #region show me the money
            AdsSDK.Instance.ShowAdsFullscreen(true, null, 0, "Loading", null);
            #endregion
#endif
        }

        private void OnDestroy()
        {
            finishLoadingEvent = null;
            shouldSendFinishSignal = false;
            tweenerGameTitle.Kill(false);
            tweenerGameTitle = null;
            tweenerLoadingBar.Kill(false);
            tweenerLoadingBar = null;
        }
    }
}
