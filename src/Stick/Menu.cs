using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Google.Play.Review;
using Firebase.Analytics;

namespace QuariRen.Stick
{
	public class Menu : MonoBehaviour
	{
		public static Menu instance;
		public CanvasScaler canvasScaler;
		[Space]
		[SerializeField] private GameObject UIMenu;
		[SerializeField] private GameObject ButtonSettingGO;
		[SerializeField] private GameObject ButtonLstLevelGO;
		[SerializeField] private GameObject startTextGO;
		[Header("Level info")]
		[SerializeField] private GameObject ContentBuildStage;
		[Space]
		[SerializeField]
		private GameObject LogoGO;
		[SerializeField]
		private Text levelText;
		[SerializeField]
		private GameObject UIGamePlay;
		[Header("Popup")]
		public FailPopup failPopup;
		public WinPopup winPopup;
		public ChooseStagePopup selectStagePopup;
		public ComingSoonPopup comingSoonPopup;
		public RatingPopup ratingPopup;
		public SettingPopup settingPopup;
		public NoAdsPopup noAdsPopup;
		[Header("List level popup")]
		public UILevelsPopup levelPopup;
		[Space]
		[SerializeField] private GameObject panel;
		[SerializeField] private Popup loadingPanel;
		[SerializeField] private UIInfoNotice infoNotice;
		[SerializeField]
		private UILoading gameLoadingPopup;
		[Header("Achievement")]
		[SerializeField] private GameObject progressBarPrefab;
		[SerializeField] private Transform progressBarParentTransform;
		[SerializeField] private GameObject goLastLevel;
		[SerializeField] private GameObject goCurrentLevel;
		[SerializeField] private Text LastLevelText;
		[SerializeField] private Text CurrentLevelText;
		[SerializeField] private GameObject goSkipIntroButton;
		private List<ProgressBarItem> progressBarItems;
		private bool hasPlayed;
		private bool isPlayingAnimShow;
		private BannerLoadedEvent bannerLoadedEvent;
		private FinishLoadingEvent finishLoadingEvent;
		private ShowNoAdsPopupEvent showNoAdsPopupEvent;
		private ResetAllChooseItemButtonEvent resetAllChooseItemButtonEvent;

		private Tweener tweenerStartText;
		private Tweener tweenerLogo;
		private int availableLevelId;
		private GameObject availableLevelPrefab;

		private bool isLoadingFinished;
		public bool IsLoadingFinished => isLoadingFinished;

		private void Awake()
		{
			instance = this;
			progressBarItems = new List<ProgressBarItem>();
		}

		private void OnEnable()
		{
			EventController.FinishTutorial.OnBeginLevel += OnShowGame;
			EventController.ShowAchievementBar.OnShowProgressBar += OnShowProgressBar;
			EventController.ChangeAchievementBar.OnChangeProgressBar += OnChangeProgressBar;
			EventController.ShowMenu.OnShowMenu += OnShowMain;
			EventController.ShowGame.OnShowGame += OnShowGame;
			EventController.TapScreenToStart.OnTapScreenToStart += HandleTapToStartLevel;
			EventController.OnActiveSkipIntro += SetActiveSkipIntroEpButton;
			finishLoadingEvent = EventController.FinishLoading.TriggeredEvent;
			finishLoadingEvent += OnLoadingFinished;
			bannerLoadedEvent = EventController.BannerLoaded.TriggeredEvent;
			bannerLoadedEvent += OnBannerLoaded;
			showNoAdsPopupEvent = EventController.ShowNoAds.TriggeredEvent;
			showNoAdsPopupEvent += OnShowNoAdsPopup;
			resetAllChooseItemButtonEvent = EventController.ResetAllChooseItemButton.TriggeredEvent;
			resetAllChooseItemButtonEvent += OnResetAllChooseItemButton;
		}

		private void OnDisable()
		{
			EventController.FinishTutorial.OnBeginLevel-= OnShowGame;
			EventController.ShowAchievementBar.OnShowProgressBar -= OnShowProgressBar;
			EventController.ChangeAchievementBar.OnChangeProgressBar -= OnChangeProgressBar;
			EventController.ShowMenu.OnShowMenu -= OnShowMain;
			EventController.ShowGame.OnShowGame -= OnShowGame;
			EventController.TapScreenToStart.OnTapScreenToStart -= HandleTapToStartLevel;
			EventController.OnActiveSkipIntro -= SetActiveSkipIntroEpButton;
			finishLoadingEvent -= OnLoadingFinished;
			bannerLoadedEvent -= OnBannerLoaded;
			showNoAdsPopupEvent -= OnShowNoAdsPopup;
			resetAllChooseItemButtonEvent -= OnResetAllChooseItemButton;
		}

		private void Start()
		{
			PreloadAds();

			FadeInPanel(3.0f);

			this.InvokeAction(0.5f, () =>
						{
							GameCenterManager.shared.SetOpenGameCenterPopup(false);
							GameCenterManager.shared.SetPauseStatus(false);
							GameCenterManager.shared.AuthenticateUser();
						});
		}

		private void Update()
		{
#if GAME_DEBUG
			if (Input.GetKeyDown(KeyCode.T))
			{
                ToggleHandUI();
			}
#endif
		}

		private void LoadChooseStagePosY()
		{
			Vector3 newPos = ContentBuildStage.transform.position;
			newPos.y += 0.5f;
			ContentBuildStage.transform.position = newPos;
		}

		private void SetUIChooseStagePosY()
		{
			Vector3 newPos = ContentBuildStage.transform.position;
			newPos.y -= 0.5f;
			ContentBuildStage.transform.position = newPos;
		}

		private void OnBannerLoaded()
		{
			MaxSdkManager.Instance.ShowBanner();
		}

		private bool ShouldShowBanner()
		{
			if (ProfileManager.BlockAd)
				return false;
			if (ProfileManager.CurrentLevel <= 3)
				return false;
			return true;
		}

		private void OnLoadingFinished()
		{
			HandleLoadingFinished();
		}

		private void HandleLoadingFinished()
		{
			if (GameDataController.isLoadingFinished)
			{
				isLoadingFinished = true;
			}
			else
			{
				isLoadingFinished = false;
				this.InvokeAction(0.1f, new Action(HandleLoadingFinished));

				return;
			}
			if (isLoadingFinished)
			{
				NavigateFromLoadingToGame();
			}
		}

		private void NavigateFromLoadingToGame()
		{
			LoadLastProcessingLevel();

			FadeOutPanel();

#if ENABLE_GAME_LOADING_POPUP
#else
			gameLoadingPopup.LoadingProgress(1.0f, delegate
			{
				gameLoadingPopup.DisableProgress();

				StartLoadedLevel();
			});
#endif
		}

		private void PreloadAds()
		{
			availableLevelId = ProfileManager.CurrentAvailableLevel;

			availableLevelPrefab = LoadAvailableLevelPrefab();
		}

		public void TerminateLoading()
		{
			isLoadingFinished = true;
		}

		private void DisableGameLoadingPopup()
		{
			this.DestroyDelay(0.5f);
		}

		private void LoadLastProcessingLevel()
		{
			GamePlayController.LoadProcessingLevel();
		}

		private void StartLoadedLevel()
		{
			UIMenu.SetActive(false);
			GamePlayController.isInMainMenu = false;

			this.InvokeAction(0.6f, OnShowGame);
		}

		private GameObject LoadAvailableLevelPrefab()
		{
			if (availableLevelId == 0)
				availableLevelId = 1;

			try
			{
				return (GameObject)Resources.Load(PathManager.CurrentMapPath(availableLevelId), typeof(GameObject));
			}
			catch (Exception e)
			{
				Debug.Log(e.Message);
			}
			return null;
		}

		public void RestartCurrentLevel()
		{
			SetForceInitLevelPopup();
			if (winPopup.isActiveAndEnabled)
				winPopup.Hide();
			GamePlayController.RestartProcessingLevel();
		}

		public void ReloadCurrentLevel()
		{
			SoundManager.Instance.PlaySound(Fx._Click);

			winPopup.Hide();

			GamePlayController.progressStatus = ProgressStatus.RESTART;

			GamePlayController.LoadGameplay(ProfileManager.CurrentLevel);

			GamePlayController.StartLevel();

			LoadingBarPopup.IsActive = false;
		}

		public void OnLevelButtonClick()
		{
			if (GamePlayController.UIGameplay.activeInHierarchy)
				return;

			LevelPopup.PopupEpIndex = ProfileManager.CurrentChapter;
			LevelPopup.PopupLvIndex = ProfileManager.CurrentLevel;

			LevelPopup.ShowByEp(ProfileManager.CurrentChapter);
		}

		public void SetForceInitLevelPopup()
		{
			PlayerPrefs.SetInt(PrefKeys.ForceLoadPopupIndex, 1);
		}

		public void OnSettingButtonClick()
		{
			SoundManager.Instance.PlaySound(Fx._Click);
			settingPopup.Show();
		}

		private void OnShowProgressBar(int count, int levelId)
		{
			GameObject go = null;
			ProgressBarItem item = null;
			for (int i = 0; i < count; i++)
			{
				go = null;
				item = null;

				foreach (var child in progressBarItems)
				{
					if (child.gameObject.activeSelf == false)
					{
						go = child.gameObject;
						item = child;
						break;
					}
				}

				if (go == null)
				{
					go = GameObject.Instantiate(progressBarPrefab, progressBarParentTransform);
					item = go.GetComponent<ProgressBarItem>();
					progressBarItems.Add(item);
				}

				Vector3 scale = Vector3.one * 0.6f;
				go.transform.localScale = scale;
				go.name = "ProgressBar#" + levelId;
				item.text.text = levelId.ToString();

				item.gameObject.SetActive(true);
			}
		}

		private void OnChangeProgressBar(ProgressBarItemType processBarItemType)
		{
			foreach (var child in progressBarItems)
			{
				if (child.gameObject.activeSelf == true)
				{
					child.ProcessChange(processBarItemType);
					break;
				}
			}
		}

		public void FadeInPanel(float value)
		{
			panel.SetActive(true);

			Image tempImage = panel.GetComponent<Image>();

			if (tempImage == null)
				return;

			Color tempColor = tempImage.color;

			tempColor.a = 1;

			tempImage.color = tempColor;

			tempImage.DOFade(0, value).OnComplete(delegate { panel.SetActive(false); });
		}

		public void FadeOutPanel()
		{
			panel.SetActive(true);

			Image tempImage = panel.GetComponent<Image>();

			if (tempImage == null)
				return;

			Color tempColor = tempImage.color;

			tempColor.a = 0;

			tempImage.color = tempColor;

			tempImage.DOFade(1, 0.3f);
		}

		public void OnShowMain()
		{
			if (GamePlayController.isInMainMenu == false)
				FadeInPanel(0.3f);

			ResetMainMenu();
			ShowAnimMenu();

			SetUIChooseStagePosY();
		}

		private void ResetMainMenu()
		{
			UIMenu.SetActive(true);

			ContentBuildStage.SetActive(true);

			GamePlayController.isInMainMenu = true;
			GamePlayController.ContainerSteps.SetActive(false);
			GamePlayController.ContainerGO.SetActive(true);
		}

		private void ShowAnimMenu()
		{
			this.InvokeAction(0.1f, () =>
			{
				Vector3 targetPosition = ButtonSettingGO.transform.localPosition;
				targetPosition.x = 0.0f;
				ButtonSettingGO.transform.localPosition = targetPosition;
				ButtonSettingGO.transform.DOLocalMoveX(275.0f, 1.0f);
				
				targetPosition = ButtonLstLevelGO.transform.localPosition;
				targetPosition.x = 0.0f;
				ButtonLstLevelGO.transform.localPosition = targetPosition;
				ButtonLstLevelGO.transform.DOLocalMoveX(-265.0f, 1.0f);

				tweenerStartText = startTextGO.transform.DORotate(new Vector3(0, 0, -2), 0.3f).SetLoops(-1, LoopType.Yoyo);

				Vector3 logoTargetScale = LogoGO.transform.localScale;
				LogoGO.transform.localScale = Vector3.zero;
				tweenerLogo = LogoGO.transform.DOScale(logoTargetScale, 0.5f);
				
				levelText.text = "Level " + (ProfileManager.CurrentChapter + 1) + "-" + ProfileManager.CurrentLevel;

				HideAllUI();

				availableLevelPrefab = LoadAvailableLevelPrefab();
			});
			MenuEpManger.Instance.Show();
		}

		public void OnShowGame()
		{
			if (isPlayingAnimShow == true)
				return;

			isPlayingAnimShow = true;

			this.InvokeAction(0.2f, () =>
			{
				UIMenu.SetActive(false);

				GamePlayController.LoadGameplay(ProfileManager.CurrentLevel);

				LoadingBarPopup.IsActive = false;

				isPlayingAnimShow = false;

				UIGamePlay.SetActive(true);
			});

		}

		public void HideAllUI()
		{
			startTextGO.SetActive(false);
			if (tweenerStartText != null)
			{
				tweenerStartText.onKill += () => tweenerStartText = null;
				tweenerStartText.Kill();
			}

			LogoGO.SetActive(false);
			if (tweenerLogo != null)
			{
				tweenerLogo.onKill += () => tweenerLogo = null;
				tweenerLogo.Kill();
			}
		}

		public void ShowBannerAd()
		{
		}

		public void ShowLoadingPanel()
		{
			loadingPanel.Show();
		}

		public void HideLoadingPanel()
		{
			loadingPanel.Hide();
		}

		public void DisplayNotice(string noticeText)
		{
			infoNotice.DisplayNotice(noticeText);
		}

		public void HandleTapToStartLevel()
		{
			GamePlayController.StartLevel();
		}

		public void OpenWinPopup(int levelId, bool isSaveHim)
		{
			winPopup.levelIndex = levelId;
			winPopup.Show();
		}

		public void LoadTheFirstLevel()
		{
			ProfileManager.CurrentLevel = ProfileManager.PlayableLevelTutorial;

			GamePlayController.LoadGameplay(ProfileManager.CurrentLevel);
		}
		public void OnSkipIntroButtonClick()
		{
			goSkipIntroButton.SetActive(false);
			GamePlayController.SkipIntroduction();
		}

		public void SetActiveSkipIntroEpButton(bool value)
		{
			goSkipIntroButton.SetActive(value);
		}

		private void OnShowNoAdsPopup()
		{
			if (GamePlayController.UIGameplay.activeInHierarchy)
				return;

			noAdsPopup.gameObject.SetActive(true);
			noAdsPopup.Show();
		}

		private void OnResetAllChooseItemButton()
		{
		}
	}
}
