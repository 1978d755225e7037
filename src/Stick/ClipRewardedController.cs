using System;
using UnityEngine;
using UnityEngine.Events;

namespace QuariRen.Stick
{
	public class ClipRewardedController : MonoBehaviour
	{
		/// <summary>
		/// Created with the component, so it's non-null even before any Inspector setup.
		/// </summary>
		public UnityEvent eventStartCall = new UnityEvent();

		private FullscreenAdsHiddenEvent adsHiddenEvent;

		private Navigation navigation;

		private bool isClickReward;

		private bool isContinue;

		private ClipController currentClipController;

		/// <summary>
		/// Runs on every enable; keep subscriptions in step with OnDisable so rewarded callbacks
		/// can't fire twice.
		/// </summary>
		private void OnEnable()
		{
		}

		private void OnDisable()
		{
		}

		private void Start()
		{
		}

		private void OnPlayClip()
		{
		}

		public void OnRewardedOptionClick()
		{
		}

		private void OnRewardAdsContinue(object sender, EventArgs e)
		{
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

		private void OnShowPopupNoAds()
		{
		}

		private void OnResetAllChooseItemButton()
		{
		}

		private void OnFullscreenAdsHidden()
		{
		}
	}
}
