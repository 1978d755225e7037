/*
 * Shows or hides a watch-ads button and, about once per second, swaps its sprite and panels to
 * match whether an interstitial ad is ready. Init decides visibility once; FixedUpdate then polls
 * the ad manager while the object is active.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using QuariRen.Ads;

namespace QuariRen.Stick
{
    public class ViewAdsButton : MonoBehaviour
    {
        [SerializeField]
        private Image imageBut;
        [SerializeField]
        private Sprite spriteHasAds;
        [SerializeField]
        private Sprite spriteNoAds;
        [SerializeField]
        private GameObject panelHasAds;
        [SerializeField]
        private GameObject panelNoAds;

        /// <summary>
        /// The fewest levels a game needs for the button to show.
        /// </summary>
        private const int MIN_LEVEL_ADS = 2;

        private float timeCounter = 0;
        private float timeStep = 1;

        public void Init(bool adsAvaiable)
        {
            // Hidden with fewer than 2 levels or when ads are unavailable; for example, a game
            // with 1 level hides the button even if ads work.
            if (LevelManager.Instance.Levels.Count < MIN_LEVEL_ADS || !adsAvaiable)
            {
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(true);
            }
        }

        private void FixedUpdate()
        {
            // With a fixed step of 0.02 seconds, the counter reaches 1 after about 50 ticks. The
            // check runs on the next tick and the count restarts, so the first update comes about
            // a second after activation.
            if (timeCounter >= timeStep)
            {
                timeCounter = 0;
                if (AdManagerFactory.GetAdManager().IsInterstitialAdAvailable())
                {
                    imageBut.sprite = spriteHasAds;
                    panelHasAds.SetActive(true);
                    panelNoAds.SetActive(false);
                }
                else
                {
                    imageBut.sprite = spriteNoAds;
                    panelHasAds.SetActive(false);
                    panelNoAds.SetActive(true);
                }
            }
            else {
                timeCounter += Time.fixedDeltaTime;
            }
        }
    }
}
