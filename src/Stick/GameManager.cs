using UnityEngine;
using Firebase;
using Firebase.Analytics;
using Google.Play.Review;
using QuariRen.Ads;
using QuariRen.Save;
using System;
using System.Collections;

namespace QuariRen.Stick
{
  public partial class GameManager : MonoBehaviour
  {
    public static GameManager instance;
    [Space]
    public bool IsTestApp = false;

    [SerializeField] AppOpenAdsMode appOpenAdsMode;
    [HideInInspector]
    [Space]
    public GameState currentState;
    [HideInInspector]
    public UserData userData;
    [HideInInspector]
    public LevelData levelData;
    [HideInInspector]
    public bool FirebaseAppIsReady;
    [HideInInspector]
    public double lastTimeShowInters;

    MAXInitializedEvent maxInitializedEvent;
    IntersShowCompletedEvent intersShowCompletedEvent;

    float mainCameraOthorSize;
    ReviewManager reviewClient;

    public NetworkStatus NetStatus { get; set; }
    public AppOpenAdsMode AOAMode => appOpenAdsMode;


    void Awake()
    {
      CheckNetwork();

      MakeSingleton();
      if (instance != this)
        return;
      LoadUserData();
      LoadLevelData();
      IncreaseAppOpenCount();
      SetLastTimeShowIntersAds();

      AdManagerFactory.GetAdManager().inters_enabled = !IsTestApp;
      AdManagerFactory.GetAdManager().rewarded_enabled = !IsTestApp;
    }

    void Start()
    {
      mainCameraOthorSize = Camera.main.orthographicSize;

      InitThirdPartySdks();
      ConfigureCameraAspectRatio();
    }

    void OnEnable()
    {
      AdManagerFactory.GetAdManager().RewardedAdDismissed += GrantRewardCompleted;
      AdManagerFactory.GetAdManager().InterstitialAdClosed += IntersClosedCompleted;
      GameEvent.IAP.PurchasedProduct += OnPurchasedProduct;
      GameEvent.UserData.UserFailCountChangeEvent += HandleUserFailCountChange;
    }

    void OnDisable()
    {
      AdManagerFactory.GetAdManager().RewardedAdDismissed -= GrantRewardCompleted;
      AdManagerFactory.GetAdManager().InterstitialAdClosed -= IntersClosedCompleted;
      GameEvent.IAP.PurchasedProduct -= OnPurchasedProduct;
      GameEvent.UserData.UserFailCountChangeEvent -= HandleUserFailCountChange;
    }

    void OnApplicationPause(bool pauseStatus)
    {
      if (!pauseStatus)
        AdManagerFactory.GetAdManager().ShowAOAIfAvailable(AppOpenAdsMode.AppSwitch);
    }

    void InitThirdPartySdks()
    {
      MaxSdkCallbacks.OnSdkInitializedEvent += sdkConfiguration => OnMAXInitialized();
      AdManagerFactory.GetAdManager().Init(!IsTestApp);
    }

    void CheckNetwork()
    {
      NetStatus = Application.internetReachability == NetworkReachability.NotReachable ? NetworkStatus.Bad : NetworkStatus.Good;
    }

    // The scenes are laid out for a 9:16 screen; a narrower one widens the view to keep its width.
    void ConfigureCameraAspectRatio()
    {
      Camera.main.orthographicSize = mainCameraOthorSize * Mathf.Max(1f, 9f / 16f / Camera.main.aspect);
    }

    void GrantRewardCompleted(object sender, EventArgs e)
    {
      SetLastTimeShowIntersAds();
    }

    void IntersClosedCompleted(object sender, EventArgs e)
    {
      SetLastTimeShowIntersAds();
    }

    // There is no store in the game; a purchase reaches here only through GameEvent.IAP.
    void OnPurchasedProduct(string productId)
    {
      if (productId != GameConstant.REMOVE_ADS_PRODUCT_ID)
        return;
      PlayerPrefs.SetInt(PlayerPrefsKey.REMOVE_AD, 1);
      PlayerPrefs.Save();
      AdManagerFactory.GetAdManager().HideBannerAd();
    }

    public void SetLastTimeShowIntersAds()
    {
      lastTimeShowInters = (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
    }

    void MakeSingleton()
    {
      if (instance != null)
      {
        Destroy(gameObject);
        return;
      }

      instance = this;

      GameObject[] gos = GameObject.FindGameObjectsWithTag(GameTags.APPLICATION_CONTROLLER_OBJECT);
      foreach (var go in gos)
        if (go != gameObject)
          Destroy(go);

      DontDestroyOnLoad(gameObject);
    }

    void LoadUserData()
    {
      userData = UserData.Load(UserData.path);
    }

    void LoadLevelData()
    {
      levelData = Resources.Load<LevelData>(GameConstant.LEVEL_DATA_PATH);
    }

    public void HandleUserFailCountChange()
    {
      Firebase.Analytics.FirebaseAnalytics.LogEvent("FIRST_FAIL_LEVEL", "NUMBER_FAIL", userData.fail_count_on_current_level);
    }

    void IncreaseAppOpenCount()
    {
      userData.app_open_count += 1;
      SaveUserData();
    }

    public void SaveUserData()
    {
      UserData userDataCurrent = UserData.Load(UserData.path);
      userData.playAdTimestamp = userDataCurrent.playAdTimestamp;
      userData.fail_count_on_current_level = userDataCurrent.fail_count_on_current_level;
      UserData.Save(userData);
    }

    public void SaveLevelData()
    {
#if UNITY_EDITOR
      UnityEditor.EditorUtility.SetDirty(levelData);
#endif
    }

    public float GetMainCameraOrthoSize()
    {
      return mainCameraOthorSize;
    }

    public int GetCurrentLevelId()
    {
      return LevelManager.Instance.CurrentLevel.id;
    }

    // The index of the stage with this id among the stages of the level's prefab, as the level lists them; -1 when it has none.
    public int GetStageIndex(int levelId, int stageId)
    {
      return Array.FindIndex(Resources.Load<GameObject>(ObjTag.LevelPath + (levelId + 1)).GetComponentsInChildren<StageController>(true), stage => stage.id == stageId);
    }

    public void RequestInAppReview(Action onCompleted = null)
    {
      Debug.Log("Do you love our game? Let's rate us, it helps!");
      StartCoroutine(RunReviewFlow(onCompleted));
    }

    IEnumerator RunReviewFlow(Action onCompleted)
    {
      reviewClient = reviewClient ?? new ReviewManager();
      var request = reviewClient.RequestReviewFlow();
      yield return request;
      if (request.Error == ReviewErrorCode.NoError)
        yield return reviewClient.LaunchReviewFlow(request.GetResult());
      onCompleted?.Invoke();
    }

    void OnMAXInitialized()
    {
      AAdManager adManager = AdManagerFactory.GetAdManager();
      adManager.LoadInterstitialAd();
      adManager.LoadRewardedVideoAd();
      adManager.LoadBannerAd();
    }

    public bool HasWatchedStoryIntroOfLevel(int levelId)
    {
      return PlayerPrefs.GetInt(GameConstant.HAS_WATCHED_LEVEL_INTRO + levelId.ToString(), 0) == 1;
    }

    public void SetWatchedStoryIntroOfLevel(int levelId)
    {
      PlayerPrefs.SetInt(GameConstant.HAS_WATCHED_LEVEL_INTRO + levelId.ToString(), 1);
      PlayerPrefs.Save();
    }

    public int GetAppOpenCount()
    {
      return userData.app_open_count;
    }

    public void ResetAppOpenCount()
    {
      userData.app_open_count = 0;
      SaveUserData();
    }

    public bool IsFirstOpen()
    {
      return userData.first_open;
    }

    public void SetFirstOpen(bool pFirstOpen)
    {
      userData.first_open = pFirstOpen;
      SaveUserData();
    }

    public float GetLoadingTime()
    {
      return userData.loading_time;
    }
  }
}
