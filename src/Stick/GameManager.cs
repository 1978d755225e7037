using UnityEngine;
using Firebase;
using Firebase.Analytics;
using Google.Play.Review;
using System;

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
    ReviewClient reviewClient;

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

      NordaNor.QuickSDK.AdsController.Instance.inters_enabled = !IsTestApp;
      NordaNor.QuickSDK.AdsController.Instance.rewarded_enabled = !IsTestApp;
    }

    void Start()
    {
      mainCameraOthorSize = Camera.main.orthographicSize;

      InitThirdPartySdks();
      ConfigureCameraAspectRatio();
    }

    void OnEnable()
    {
      NordaNor.QuickSDK.AdsController.Instance.rewardClosedCompleted += GrantRewardCompleted;
      NordaNor.QuickSDK.AdsController.Instance.intersClosedCompleted += IntersClosedCompleted;
      GameEvent.IAP.PurchasedProduct += OnPurchasedProduct;
      GameEvent.UserData.UserFailCountChangeEvent += HandleUserFailCountChange;
    }

    void OnDisable()
    {
      NordaNor.QuickSDK.AdsController.Instance.rewardClosedCompleted -= GrantRewardCompleted;
      NordaNor.QuickSDK.AdsController.Instance.intersClosedCompleted -= IntersClosedCompleted;
      GameEvent.IAP.PurchasedProduct -= OnPurchasedProduct;
      GameEvent.UserData.UserFailCountChangeEvent -= HandleUserFailCountChange;
    }

    void OnApplicationPause(bool pauseStatus)
    {
    }

    void InitThirdPartySdks()
    {
      MaxSdkCallbacks.OnSdkInitializedEvent += sdkConfiguration => OnMAXInitialized();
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

    public int GetStageIndex(int levelId, int stageId)
    {
      return GetCurrentLevelId();
    }

    public void RequestInAppReview()
    {
      Debug.Log("Do you love our game? Let's rate us, it helps!");
    }

    void OnMAXInitialized()
    {
      NordaNor.QuickSDK.AdsController.Instance.Initialize();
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
