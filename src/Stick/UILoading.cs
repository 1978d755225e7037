using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using QuariRen.Ads;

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

        private void Start()
        {
            SoundController.instance.PlayBgCustomEpisode(GameManager.instance.userData.unlocked_level);
            StartUIAnims();
        }

        // Moves the bar to value, then calls back.
        public void LoadingProgress(float value, Action callback)
        {
            tweenerLoadingBar.Kill(false);
            tweenerLoadingBar = DOTween.To(() => loadingBar.value, (updatedValue) => loadingBar.value = updatedValue, value, 0.3f).OnComplete(() => callback?.Invoke());
        }

        public void DisableProgress()
        {
            gameObject.SetActive(false);
        }

        private void StartUIAnims()
        {
            loadingBar.value = 0;
            gameTitle.transform.localPosition = new Vector3(gameTitle.transform.localPosition.x, gameTitle.transform.localPosition.y - 600, 0);
            tweenerGameTitle = gameTitle.GetComponent<RectTransform>().DOLocalMove(new Vector3(gameTitle.transform.localPosition.x, 0, 0), GameManager.instance.GetLoadingTime()).SetDelay(1.0f);
            tweenerLoadingBar = DOTween.To(() => loadingBar.value, (updatedValue) =>
            {
                float toValue = Mathf.Min(1, updatedValue);
                loadingBar.value = toValue;

                if (toValue >= 1)
                {
                    finishLoadingEvent = EventDispatcher.GetEvent<FinishLoadingEvent>();
                    if (finishLoadingEvent != null)
                    {
                        finishLoadingEvent();
                    }
                    else
                    {
                        shouldSendFinishSignal = true;
                    }
                }
            }, 1, GameManager.instance.GetLoadingTime()).SetEase(Ease.Linear);
            tweenerLoadingBar.ForceInit();

#if !DEBUG
            #region show me the money
            AdManagerFactory.GetAdManager().ShowInterstitialAd();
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
