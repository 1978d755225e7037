/*
 * Declares the abstract ad-manager contract, in which a concrete provider implements loading,
 * availability checks and display for interstitial, rewarded, banner and app-open ads. Provider
 * code reports ad lifecycle changes by calling the protected hooks, which raise the public events
 * to subscribers. AdPlacement carries placement and reward data as event arguments.
 * AdManagerFactory lazily builds one MaxAdManager and hands that same instance to every caller.
 */
using System;
using QuariRen.Save;
using UnityEngine;

namespace QuariRen.Ads
{
	public abstract class AAdManager
	{
		public const string VIEW_ADS_TO_CONTINUE = "ViewAdsToContinue";

		public const string INTERS_SUCCESS = "DefaultInterstitial";

		// Off in a test app, so no interstitial or rewarded ad is shown there.
		public bool inters_enabled = true;

		public bool rewarded_enabled = true;

		/// <summary>
		/// Every event is typed with plain EventArgs, so a handler that needs reward data must cast
		/// the argument to AdPlacement.
		/// </summary>
		public event EventHandler<EventArgs> InterstitialAdReady;

		public event EventHandler<EventArgs> InterstitialAdNotAvailable;

		public event EventHandler<EventArgs> InterstitialAdOpening;

		public event EventHandler<EventArgs> InterstitialAdShowFailed;

		public event EventHandler<EventArgs> InterstitialAdShowSucceeded;

		public event EventHandler<EventArgs> InterstitialAdClosed;

		public event EventHandler<EventArgs> RewardedAdReady;

		public event EventHandler<EventArgs> RewardedAdShowFailed;

		public event EventHandler<EventArgs> RewardedAdOpened;

		public event EventHandler<EventArgs> RewardedAdDismissed;

		public event EventHandler<EventArgs> RewardedForCount;

		public event EventHandler<EventArgs> RewardedAdsContinue;

		public abstract void Init(bool isProductionMode);

		public abstract bool IsInterstitialAdAvailable();

		public abstract bool IsRewardedVideoAvailable();

		public abstract bool IsBannerAvailable();

		public abstract void LoadInterstitialAd();

		public abstract void LoadRewardedVideoAd();

		public abstract void LoadBannerAd();

		public abstract void DisplayBannerAd();

		public abstract void HideBannerAd();

		public abstract UnityEngine.Rect GetBannerLayout();

		public abstract bool ShowInterstitialAd();

		public abstract bool ShowAdsToContinue();

		public abstract bool HasUserConsent();

		public abstract bool IsInitialized();

		public abstract void LoadAppOpenAd();

		public abstract void ShowAOAIfAvailable(QuariRen.Stick.AppOpenAdsMode mode);

		/// <summary>
		/// The player has removed the ads (the one "RemoveAd" pref).
		/// </summary>
		public bool IsPremium()
		{
			// Only a stored value of exactly 1 counts as premium; a missing key reads as 0, and
			// any other number, such as 2, also gives false.
			return PlayerPrefs.GetInt(PlayerPrefsKey.REMOVE_AD, 0) == 1;
		}

		/// <summary>
		/// Each hook raises its event; a provider calls the hook when its SDK reports the change.
		/// </summary>
		protected virtual void OnInterstitialAdReady(EventArgs e)
		{
			// The null-conditional invoke does nothing when no handler is subscribed. A subclass
			// that overrides a hook must call the base version, or the event is never raised.
			InterstitialAdReady?.Invoke(this, e);
		}

		protected virtual void OnInterstitialAdNotAvailable(EventArgs e)
		{
			InterstitialAdNotAvailable?.Invoke(this, e);
		}

		protected virtual void OnInterstitialAdOpening(EventArgs e)
		{
			InterstitialAdOpening?.Invoke(this, e);
		}

		protected virtual void OnInterstitialAdShowFailed(EventArgs e)
		{
			InterstitialAdShowFailed?.Invoke(this, e);
		}

		protected virtual void OnInterstitialAdShowSucceeded(EventArgs e)
		{
			InterstitialAdShowSucceeded?.Invoke(this, e);
		}

		protected virtual void OnInterstitialAdClosed(EventArgs e)
		{
			InterstitialAdClosed?.Invoke(this, e);
		}

		protected virtual void OnRewardedAdReady(EventArgs e)
		{
			RewardedAdReady?.Invoke(this, e);
		}

		protected virtual void OnRewardedAdShowFailed(EventArgs e)
		{
			RewardedAdShowFailed?.Invoke(this, e);
		}

		protected virtual void OnRewardedAdOpened(EventArgs e)
		{
			RewardedAdOpened?.Invoke(this, e);
		}

		protected virtual void OnRewardedAdDismissed(EventArgs e)
		{
			RewardedAdDismissed?.Invoke(this, e);
		}

		protected virtual void OnRewardedForCount(EventArgs e)
		{
			RewardedForCount?.Invoke(this, e);
		}

		protected virtual void OnRewardedAdsContinue(EventArgs e)
		{
			RewardedAdsContinue?.Invoke(this, e);
		}
	}

	/// <summary>
	/// Immutable once built, since its fields are private and only getters are exposed.
	/// </summary>
	public class AdPlacement : EventArgs
	{
		private string rewardName;

		private int rewardAmount;

		private string placementName;

		/// <summary>
		/// The argument order is placement, reward name, then amount. Swapping the two strings
		/// still compiles but mixes up the fields.
		/// </summary>
		public AdPlacement(string placementName, string rewardName, int rewardAmount)
		{
			this.placementName = placementName;
			this.rewardName = rewardName;
			this.rewardAmount = rewardAmount;
		}

		public string GetRewardName()
		{
			return rewardName;
		}

		public int GetRewardAmount()
		{
			return rewardAmount;
		}

		public string GetPlacementName()
		{
			return placementName;
		}

		public override string ToString()
		{
			// For example, new AdPlacement("Home", "Coins", 5) formats as "Home: 5 Coins".
			return placementName + ": " + rewardAmount + " " + rewardName;
		}
	}

	public static class AdManagerFactory
	{
		/// <summary>
		/// Stays null until the first GetAdManager call.
		/// </summary>
		private static AAdManager adManager;

		public static AAdManager GetAdManager()
		{
			// The first call creates and stores a MaxAdManager. Later calls return that stored
			// instance, so all callers share its state and event subscriptions.
			return adManager ?? (adManager = new MaxAdManager());
		}
	}

}
