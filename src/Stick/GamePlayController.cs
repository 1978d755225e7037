using UnityEngine;

namespace QuariRen.Stick
{
	public class GamePlayController : MonoBehaviour
	{
		/// <summary>
		/// One shared static reference; whichever instance assigns it last replaces any earlier
		/// one.
		/// </summary>
		public static GamePlayController instance;

		/// <summary>
		/// Kept private but assignable in the Inspector.
		/// </summary>
		[SerializeField]
		private Transform transParentLevel;

		/// <summary>
		/// Hidden in the Inspector yet public, so other classes can read or replace the current
		/// level.
		/// </summary>
		[HideInInspector]
		public LevelController currentLevel;

		private FullscreenAdsHiddenEvent adsHiddenEvent;

		private GameStatus gameStatus;

		private int stageId;

		private void Start()
		{
		}

		/// <summary>
		/// Unity calls this on every enable; what it adds must be undone in OnDisable.
		/// </summary>
		private void OnEnable()
		{
		}

		private void OnDisable()
		{
		}

		public bool SelectLevel(int levelId)
		{
			return default(bool);
		}

		public void StartLevelWithGameObject(GameObject levelGoResource, int levelId)
		{
		}

		private void DoStartLevel()
		{
		}

		private void UpdateLevelData(Level level)
		{
		}

		private void RemoveLevel()
		{
		}

		private void OnWin(bool isSaveHim)
		{
		}

		private void OnLose(bool isSaveHer)
		{
		}

		public void OnLoadCurrentStage()
		{
		}

		public void OnLoadCurrentLastIntroStage()
		{
		}

		public bool IsIntersAdsEligible(Navigation navigation)
		{
			return default(bool);
		}

		private bool ShouldShowIntersAd(Navigation navigation)
		{
			return default(bool);
		}

		public void StartPlayCurrentLevel()
		{
		}

		public void StartLastIntro()
		{
		}

		public void StartPlayStoryAction()
		{
		}

		public void SetSkipStoryIntro()
		{
		}

		public void HandleFinishStage(int nextStageId)
		{
		}

		public void ShowInterstitialAd()
		{
		}

		private void OnFullscreenAdsHidden()
		{
		}

		public void RestartCurrentLevel()
		{
		}

		public void ReloadCurrentLevel()
		{
		}

		public void SetWatchedIntroEp()
		{
		}

		public bool HasWatchedIntroEp()
		{
			return default(bool);
		}

		public void TEST_StartLevelWithGameObject(GameObject levelGoResource, int levelId)
		{
		}
	}
}
