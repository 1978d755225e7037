using System;
using DG.Tweening;
using QuariRen.Ads;
using QuariRen.Config;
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

		private FullscreenAdsShownEvent adsShownEvent;

		private FullscreenAdsHiddenEvent adsHiddenEvent;

		private GameStatus gameStatus;

		private int stageId;

		// After the first fullscreen ad of the session the step time paces the next ones.
		private bool hasShownInters;

		private void Start()
		{
		}

		/// <summary>
		/// Unity calls this on every enable; what it adds must be undone in OnDisable.
		/// </summary>
		private void OnEnable()
		{
			instance = this;
			adsShownEvent = OnFullscreenAdsShown;
			EventDispatcher.AddListener(adsShownEvent);
			adsHiddenEvent = OnFullscreenAdsHidden;
			EventDispatcher.AddListener(adsHiddenEvent);
			GameEvent.Gameplay.PlayerContinueEvent += OnPlayerContinue;
			GameEvent.Gameplay.LevelWinEvent += OnWin;
			GameEvent.Gameplay.LevelLoseEvent += OnLose;
		}

		private void OnDisable()
		{
			EventDispatcher.RemoveListener(adsShownEvent);
			EventDispatcher.RemoveListener(adsHiddenEvent);
			GameEvent.Gameplay.PlayerContinueEvent -= OnPlayerContinue;
			GameEvent.Gameplay.LevelWinEvent -= OnWin;
			GameEvent.Gameplay.LevelLoseEvent -= OnLose;
		}

		/// <summary>
		/// Loads the level prefab numbered levelId + 1; false when there is none.
		/// </summary>
		public bool SelectLevel(int levelId)
		{
			GameObject levelGoResource = Resources.Load<GameObject>(ObjTag.LevelPath + (levelId + 1));
			if (levelGoResource == null)
				return false;
			StartLevelWithGameObject(levelGoResource, levelId);
			return true;
		}

		public void StartLevelWithGameObject(GameObject levelGoResource, int levelId)
		{
			RemoveLevel();
			currentLevel = Instantiate(levelGoResource, transParentLevel).GetComponent<LevelController>();
			currentLevel.LevelId = levelId;
			stageId = 0;
			UpdateLevelData(LevelManager.Instance.Levels[levelId]);
			DoStartLevel();
		}

		// The level waits for the tap to start.
		private void DoStartLevel()
		{
			gameStatus = GameStatus.StageWaiting;
			currentLevel.GameOn();
		}

		private void UpdateLevelData(Level level)
		{
			LevelData levelData = GameManager.instance.levelData;
			levelData.Current = level.id;
			levelData.LastProcessing = level.id;
			levelData.Count = LevelManager.Instance.Levels.Count;
			levelData.MaxStageIndex = currentLevel.GetComponentsInChildren<StageController>(true).Length - 1;
			levelData.playedStageIndex = stageId;
		}

		private void RemoveLevel()
		{
			// The old level leaves its parent at once, so the new one is the only child there.
			if (currentLevel != null)
			{
				Destroy(currentLevel.gameObject);
				currentLevel.transform.SetParent(null);
			}
			currentLevel = null;
		}

		// The level is won: it is marked passed, the next one unlocked and saved, and the win popup opens.
		private void OnWin(bool isSaveHim)
		{
			if (gameStatus != GameStatus.Playing)
				return;
			gameStatus = GameStatus.Win;
			Level level = LevelManager.Instance.Levels[currentLevel.LevelId];
			level.Win();
			GameManager.instance.levelData.LastWin = level.id;
			GameManager.instance.userData.fail_count_on_current_level = 0;
			UserData.Save(GameManager.instance.userData);
			SoundController.instance.PlaySfxIfExist(SoundController.instance.LevelSuccess);
			EventDispatcher.GetEvent<TestLevelWinEvent>()?.Invoke();
			Menu.instance.OpenWinPopup(level.id, isSaveHim);
			LevelManager.Instance.UnlockLevel(level.id + 1);
		}

		// The level is lost: the fail count goes up and the fail popup opens.
		private void OnLose(bool isSaveHer)
		{
			if (gameStatus != GameStatus.Playing)
				return;
			gameStatus = GameStatus.Lose;
			GameManager.instance.userData.fail_count_on_current_level++;
			UserData.Save(GameManager.instance.userData);
			GameEvent.UserData.TriggerUserFailCountChange();
			EventDispatcher.GetEvent<TestLevelLoseEvent>()?.Invoke();
			Menu.instance.failPopup.Show();
		}

		private void OnPlayerContinue(bool isContinue)
		{
			if (isContinue)
				OnLoadCurrentStage();
		}

		/// <summary>
		/// Plays the current stage again (the continue after a fail); nothing while no level is loaded.
		/// </summary>
		public void OnLoadCurrentStage()
		{
			if (currentLevel == null)
				return;
			gameStatus = GameStatus.Playing;
			currentLevel.lstStageController[currentLevel.currentStage].OnStartStage();
		}

		public void OnLoadCurrentLastIntroStage()
		{
			gameStatus = GameStatus.Playing;
			currentLevel.StartLastIntro();
		}

		public bool IsIntersAdsEligible(Navigation navigation)
		{
			return ShouldShowIntersAd(navigation) && AdManagerFactory.GetAdManager().IsInterstitialAdAvailable();
		}

		/// <summary>
		/// The first interstitial waits the remote start time from the app's start, later ones the step time from the last fullscreen ad.
		/// </summary>
		private bool ShouldShowIntersAd(Navigation navigation)
		{
			if (navigation == Navigation.NoWhere)
				return false;
			double now = (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
			int wait = hasShownInters ? RemoteConfigsManager.Instance.GetStepIntersTime() : RemoteConfigsManager.Instance.GetStartIntersTime();
			return now - GameManager.instance.lastTimeShowInters >= wait;
		}

		// The tap to start: the level's first stage begins.
		public void StartPlayCurrentLevel()
		{
			if (currentLevel == null || gameStatus != GameStatus.StageWaiting)
				return;
			gameStatus = GameStatus.Playing;
			currentLevel.StartPlayLevel();
		}

		public void StartLastIntro()
		{
			currentLevel.StartLastIntro();
		}

		public void StartPlayStoryAction()
		{
			currentLevel.StartStoryAction();
		}

		public void SetSkipStoryIntro()
		{
			GameEvent.UIManager.TriggerSkipIntroButton();
		}

		public void HandleFinishStage(int nextStageId)
		{
			stageId = nextStageId;
			currentLevel.currentStage = currentLevel.lstStageController.FindIndex(stage => stage.id == nextStageId);
			GameManager.instance.levelData.playedStageIndex = currentLevel.currentStage;
			currentLevel.lstStageController[currentLevel.currentStage].OnStartStage();
		}

		public void ShowInterstitialAd()
		{
			AdManagerFactory.GetAdManager().ShowInterstitialAd();
		}

		// Characters pause while any fullscreen ad shows and resume when it is hidden.
		private void OnFullscreenAdsShown()
		{
			EventDispatcher.GetEvent<StopAnimationEvent>()?.Invoke();
		}

		private void OnFullscreenAdsHidden()
		{
			hasShownInters = true;
			EventDispatcher.GetEvent<StartAnimationEvent>()?.Invoke();
		}

		// The level just played is played again, after an interstitial when one is due.
		public void RestartCurrentLevel()
		{
			if (IsIntersAdsEligible(Navigation.RestartLevel))
				ShowInterstitialAd();
			SelectLevel(currentLevel != null ? currentLevel.LevelId : GameManager.instance.GetCurrentLevelId());
		}

		// The current level (a new one after a win or a pick in the level list) is loaded, after an interstitial when one is due.
		public void ReloadCurrentLevel()
		{
			if (IsIntersAdsEligible(Navigation.NextLevel))
				ShowInterstitialAd();
			SelectLevel(GameManager.instance.GetCurrentLevelId());
		}

		public void SetWatchedIntroEp()
		{
			GameManager.instance.SetWatchedStoryIntroOfLevel(GameManager.instance.GetCurrentLevelId());
		}

		public bool HasWatchedIntroEp()
		{
			return GameManager.instance.HasWatchedStoryIntroOfLevel(GameManager.instance.GetCurrentLevelId());
		}

		public void TEST_StartLevelWithGameObject(GameObject levelGoResource, int levelId)
		{
			StartLevelWithGameObject(levelGoResource, levelId);
		}

		// The auto-run tool (TestAutoRun) plays through these: levels by their number from 1, the level played
		// (-1 when none is loaded) and its current stage.
		public int CurrentLevelId => currentLevel != null ? currentLevel.LevelId : -1;

		public Level GetLevelData()
		{
			return currentLevel != null ? LevelManager.Instance.Levels[currentLevel.LevelId] : null;
		}

		public StageData GetStageData()
		{
			return currentLevel.lstStageController[currentLevel.currentStage].GetStageData();
		}

		// The tool's flag has no counterpart here.
		public void LoadLevel(int levelNumber, bool flag = true)
		{
			SelectLevel(levelNumber - 1);
		}

		// The saved progress is read again.
		public void LoadData()
		{
			GameManager.instance.userData = UserData.Load(UserData.path);
		}

		/// <summary>
		/// Moves on: a won level goes on to the next, as the win popup's Next button does once the win is shown;
		/// a stage waiting for its pick is passed over to the next stage, or the win. While a clip plays, or
		/// before a level is loaded, nothing happens.
		/// </summary>
		public void NextStage()
		{
			if (gameStatus == GameStatus.Win)
			{
				DOVirtual.DelayedCall(1f, Menu.instance.ReloadCurrentLevel);
				return;
			}
			if (currentLevel == null || gameStatus != GameStatus.Playing || currentLevel.lstStageController[currentLevel.currentStage].IsPlayingAnim())
				return;
			currentLevel.lstStageController[currentLevel.currentStage].CloseChoice();
			if (currentLevel.currentStage + 1 < currentLevel.lstStageController.Count)
				HandleFinishStage(currentLevel.lstStageController[currentLevel.currentStage + 1].id);
			else
				GameEvent.Gameplay.TriggerLevelWin(false);
		}
	}
}
