using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Google.Play.Review;
using Firebase.Analytics;
using QuariRen.Ads;
using QuariRen.Config;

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
		private bool isInMainMenu;

		private void Awake()
		{
			instance = this;
			progressBarItems = new List<ProgressBarItem>();
		}

		private void OnEnable()
		{
			GameEvent.UIManager.ShowProgressBarEvent += OnShowProgressBar;
			GameEvent.UIManager.ChangeProgressBarEvent += OnChangeProgressBar;
			GameEvent.UIManager.ShowMenuEvent += OnShowMain;
			GameEvent.UIManager.ShowGameEvent += OnShowGame;
			GameEvent.UIManager.TapScreenToStartEvent += HandleTapToStartLevel;
			GameEvent.UIManager.ActiveSkipIntroEvent += SetActiveSkipIntroEpButton;
			GameEvent.Popups.OpenLevelListEvent += levelPopup.Show;
			finishLoadingEvent = OnLoadingFinished;
			EventDispatcher.AddListener(finishLoadingEvent);
			bannerLoadedEvent = OnBannerLoaded;
			EventDispatcher.AddListener(bannerLoadedEvent);
			showNoAdsPopupEvent = OnShowNoAdsPopup;
			EventDispatcher.AddListener(showNoAdsPopupEvent);
			resetAllChooseItemButtonEvent = OnResetAllChooseItemButton;
			EventDispatcher.AddListener(resetAllChooseItemButtonEvent);
		}

		private void OnDisable()
		{
			GameEvent.UIManager.ShowProgressBarEvent -= OnShowProgressBar;
			GameEvent.UIManager.ChangeProgressBarEvent -= OnChangeProgressBar;
			GameEvent.UIManager.ShowMenuEvent -= OnShowMain;
			GameEvent.UIManager.ShowGameEvent -= OnShowGame;
			GameEvent.UIManager.TapScreenToStartEvent -= HandleTapToStartLevel;
			GameEvent.UIManager.ActiveSkipIntroEvent -= SetActiveSkipIntroEpButton;
			GameEvent.Popups.OpenLevelListEvent -= levelPopup.Show;
			EventDispatcher.RemoveListener(finishLoadingEvent);
			EventDispatcher.RemoveListener(bannerLoadedEvent);
			EventDispatcher.RemoveListener(showNoAdsPopupEvent);
			EventDispatcher.RemoveListener(resetAllChooseItemButtonEvent);
		}

		private void Start()
		{
			PreloadAds();

			FadeInPanel(3.0f);

			DOVirtual.DelayedCall(0.5f, () =>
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
			if (ShouldShowBanner())
				AdManagerFactory.GetAdManager().DisplayBannerAd();
		}

		private bool ShouldShowBanner()
		{
			if (AdManagerFactory.GetAdManager().IsPremium())
				return false;
			if (GameManager.instance.GetCurrentLevelId() + 1 <= 3)
				return false;
			return true;
		}

		private void OnLoadingFinished()
		{
			HandleLoadingFinished();
		}

		private void HandleLoadingFinished()
		{
			if (LevelManager.Instance.Levels != null)
			{
				isLoadingFinished = true;
			}
			else
			{
				isLoadingFinished = false;
				DOVirtual.DelayedCall(0.1f, HandleLoadingFinished);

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
			availableLevelId = GameManager.instance.GetCurrentLevelId() + 1;

			availableLevelPrefab = LoadAvailableLevelPrefab();
		}

		public void TerminateLoading()
		{
			isLoadingFinished = true;
		}

		private void DisableGameLoadingPopup()
		{
			Destroy(gameObject, 0.5f);
		}

		private void LoadLastProcessingLevel()
		{
			GamePlayController.instance.OnLoadCurrentStage();
		}

		private void StartLoadedLevel()
		{
			UIMenu.SetActive(false);
			isInMainMenu = false;

			DOVirtual.DelayedCall(0.6f, OnShowGame);
		}

		private GameObject LoadAvailableLevelPrefab()
		{
			if (availableLevelId == 0)
				availableLevelId = 1;

			try
			{
				return (GameObject)Resources.Load(ObjTag.LevelPath + availableLevelId, typeof(GameObject));
			}
			catch (Exception e)
			{
				Debug.Log(e.Message);
			}
			return null;
		}

		public void RestartCurrentLevel()
		{
			if (winPopup.isActiveAndEnabled)
				winPopup.Hide();
			GamePlayController.instance.RestartCurrentLevel();
		}

		public void ReloadCurrentLevel()
		{
			SoundController.instance.PlaySfxIfExist(SoundController.instance.Button);

			winPopup.Hide();

			GamePlayController.instance.ReloadCurrentLevel();
		}

		public void OnLevelButtonClick()
		{
			if (UIGamePlay.activeInHierarchy)
				return;

			LevelPopup.PopupEpIndex = GameManager.instance.GetCurrentLevelId() / GameConfigManager.Instance.GameConfig.levelPerChapter;
			LevelPopup.PopupLvIndex = GameManager.instance.GetCurrentLevelId();

			LevelPopup.ShowByEp(LevelPopup.PopupEpIndex);
		}

		public void OnSettingButtonClick()
		{
			SoundController.instance.PlaySfxIfExist(SoundController.instance.Button);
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
					child.OnChangeValue(processBarItemType);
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
			if (isInMainMenu == false)
				FadeInPanel(0.3f);

			ResetMainMenu();
			ShowAnimMenu();

			SetUIChooseStagePosY();
		}

		private void ResetMainMenu()
		{
			UIMenu.SetActive(true);

			ContentBuildStage.SetActive(true);

			isInMainMenu = true;
			UIGamePlay.SetActive(false);
		}

		private void ShowAnimMenu()
		{
			DOVirtual.DelayedCall(0.1f, () =>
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
				
				levelText.text = "Level " + (GameManager.instance.GetCurrentLevelId() / GameConfigManager.Instance.GameConfig.levelPerChapter + 1) + "-" + (GameManager.instance.GetCurrentLevelId() + 1);

				HideAllUI();

				availableLevelPrefab = LoadAvailableLevelPrefab();
			});
		}

		public void OnShowGame()
		{
			if (isPlayingAnimShow == true)
				return;

			isPlayingAnimShow = true;

			DOVirtual.DelayedCall(0.2f, () =>
			{
				UIMenu.SetActive(false);
				// The stage content that the menu moved down goes back to its place.
				if (isInMainMenu)
					LoadChooseStagePosY();

				GamePlayController.instance.SelectLevel(GameManager.instance.GetCurrentLevelId());

				isPlayingAnimShow = false;

				UIGamePlay.SetActive(true);
				FadeInPanel(0.3f);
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
			Instantiate(infoNotice, infoNotice.transform.parent).ShowNotice(noticeText);
		}

		public void HandleTapToStartLevel()
		{
			GamePlayController.instance.StartPlayCurrentLevel();
		}

		public void OpenWinPopup(int levelId, bool isSaveHim)
		{
			winPopup.SetLevelData(levelId, isSaveHim);
			winPopup.Show();
			if (levelId == LevelManager.Instance.Levels.Count - 1)
				comingSoonPopup.Show();
			if (levelId + 1 == RemoteConfigsManager.Instance.GetRateLevel() && !SectionSettings.HasRate)
				ratingPopup.Show();
		}

		public void LoadTheFirstLevel()
		{
			LevelManager.Instance.UpdateCurrentLevel(0);

			GamePlayController.instance.SelectLevel(GameManager.instance.GetCurrentLevelId());
		}
		public void OnSkipIntroButtonClick()
		{
			goSkipIntroButton.SetActive(false);
			GamePlayController.instance.SetSkipStoryIntro();
		}

		public void SetActiveSkipIntroEpButton(bool value)
		{
			goSkipIntroButton.SetActive(value);
		}

		private void OnShowNoAdsPopup()
		{
			noAdsPopup.gameObject.SetActive(true);
			if (GameManager.instance.NetStatus == NetworkStatus.Bad)
				DisplayNotice(Strings.NETWORK_ERROR_MESSAGE);
			else
				noAdsPopup.Show(null);
		}

		private void OnResetAllChooseItemButton()
		{
		}
	}
}
