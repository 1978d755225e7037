/*
 * Lets a rewarded item's clip play only after its rewarded ad. A click sets isClickReward and asks
 * the ad manager for the ad. A continue signal during that click sets isContinue, and when the
 * fullscreen ad is hidden with isContinue set, the choice closes and the clip plays. A refused or
 * failed show after the click opens the no-ads popup and resets every choose-item button, which
 * also clears both flags here. Handlers are added in OnEnable and removed in OnDisable.
 */
using System;
using QuariRen.Ads;
using UnityEngine;
using UnityEngine.Events;

namespace QuariRen.Stick
{
	public class ClipRewardedController : MonoBehaviour
	{
		public UnityEvent eventStartCall = new UnityEvent();

		private FullscreenAdsHiddenEvent adsHiddenEvent;

		private Navigation navigation;

		/// <summary>
		/// Every rewarded controller hears the same ad events; this flag marks the one whose item
		/// was clicked.
		/// </summary>
		private bool isClickReward;

		/// <summary>
		/// Set only when the reward arrives for this item's click, and used up when the ad hides.
		/// </summary>
		private bool isContinue;

		private ClipController currentClipController;

		private void OnEnable()
		{
			AdManagerFactory.GetAdManager().RewardedAdsContinue += OnRewardAdsContinue;
			AdManagerFactory.GetAdManager().RewardedAdShowFailed += OnRewardedShowFail;
			AdManagerFactory.GetAdManager().RewardedAdDismissed += OnRewardedDismissed;
			AdManagerFactory.GetAdManager().RewardedAdReady += OnRewardedAdsReady;
			// The delegate is kept so that OnDisable removes the same instance it added.
			adsHiddenEvent = OnFullscreenAdsHidden;
			EventDispatcher.AddListener(adsHiddenEvent);
			EventDispatcher.AddListener<ResetAllChooseItemButtonEvent>(OnResetAllChooseItemButton);
		}

		private void OnDisable()
		{
			AdManagerFactory.GetAdManager().RewardedAdsContinue -= OnRewardAdsContinue;
			AdManagerFactory.GetAdManager().RewardedAdShowFailed -= OnRewardedShowFail;
			AdManagerFactory.GetAdManager().RewardedAdDismissed -= OnRewardedDismissed;
			AdManagerFactory.GetAdManager().RewardedAdReady -= OnRewardedAdsReady;
			EventDispatcher.RemoveListener(adsHiddenEvent);
			EventDispatcher.RemoveListener<ResetAllChooseItemButtonEvent>(OnResetAllChooseItemButton);
		}

		private void Start()
		{
			// The ClipController must be on the same GameObject.
			currentClipController = GetComponent<ClipController>();
		}

		// The stage's choice closes and the item's clip plays.
		private void OnPlayClip()
		{
			transform.parent.GetComponent<StageController>().CloseChoice();
			eventStartCall?.Invoke();
			currentClipController.OnPlayClip();
		}

		// The rewarded item was picked: its clip plays after the rewarded ad, or the no-ads notice shows.
		public void OnRewardedOptionClick()
		{
			isClickReward = true;
			// A false return takes the fail path at once, as if the show had failed.
			if (!AdManagerFactory.GetAdManager().ShowAdsToContinue())
				OnRewardedShowFail(this, EventArgs.Empty);
		}

		private void OnRewardAdsContinue(object sender, EventArgs e)
		{
			isContinue = isClickReward;
		}

		private void OnRewardedShowFail(object sender, EventArgs e)
		{
			if (!isClickReward)
				return;
			isClickReward = false;
			OnShowPopupNoAds();
		}

		private void OnRewardedDismissed(object sender, EventArgs e)
		{
			// Only the click flag clears, so a reward already received still plays the clip once
			// the ad hides.
			isClickReward = false;
		}

		private void OnRewardedAdsReady(object sender, EventArgs e)
		{
		}

		private void OnShowPopupNoAds()
		{
			EventDispatcher.GetEvent<ShowNoAdsPopupEvent>()?.Invoke();
			// This controller hears the reset too, so both of its flags clear.
			EventDispatcher.GetEvent<ResetAllChooseItemButtonEvent>()?.Invoke();
		}

		private void OnResetAllChooseItemButton()
		{
			isClickReward = false;
			isContinue = false;
		}

		// The reward came with this item's ad: once the ad is gone the clip plays.
		private void OnFullscreenAdsHidden()
		{
			if (!isContinue)
				return;
			// Cleared before playing, so a second hidden event does not replay the clip.
			isContinue = false;
			OnPlayClip();
		}
	}
}
