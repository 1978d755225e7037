/*
 * Runs a level's story intro before play. Awake takes the stage id from the sibling position and
 * activates every stage in the parent level. Start either schedules OnStartStage or tells the
 * level controller the level is locked. The intro plays only on the first start of a level, which
 * is recorded through GameManager. Later starts go straight to the tap-to-start prompt. The skip
 * handler and the intro coroutines share isPlayingIntro, and whichever clears it first decides how
 * the level starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

namespace QuariRen.Stick
{
  public partial class StoryStageController : MonoBehaviour
  {
    [SerializeField] List<GameObject> lstGoParentAction;
    List<ActionController> lstActionIntro = new List<ActionController>();
    [Space]
    public UnityEvent storyStartEvent;
    public UnityEvent levelStartEvent;

    LevelController levelController;
    int id;
    bool isPlayingIntro;

    void Awake()
    {
      id = transform.GetSiblingIndex();
      levelController = transform.parent.GetComponent<LevelController>();
      setActiveEachStage();
    }

    void Start()
    {
      // The unlocked level is clamped to the last level index, so a saved value beyond the level
      // count still unlocks every level. For example, with 12 levels and unlocked_level 20 the
      // limit is 11.
      int _unlockLevel = Mathf.Min(GameManager.instance.userData.unlocked_level, LevelManager.instance.Levels.Count - 1);
      if(transform.parent.GetSiblingIndex() <= _unlockLevel)
      {
        Invoke(nameof(OnStartStage), 0.1f);
      }
      else
      {
        levelController.OnLockLevelEvent();
      }
    }

    void OnEnable()
    {
      GameEvent.ActionFadeScene += OnActionFadeScene;
      GameEvent.UIManager.SkipIntroButtonEvent += OnSkipIntroButtonEvent;
    }

    void OnDisable()
    {
      GameEvent.ActionFadeScene -= OnActionFadeScene;
      GameEvent.UIManager.SkipIntroButtonEvent -= OnSkipIntroButtonEvent;
    }

    public void OnStartStage()
    {
      // A saved unlocked_level of 1000 or more skips both the intro and the start sequence.
      if (GameManager.instance.userData.unlocked_level >= 1000)
        return;

      if (!GameManager.instance.HasWatchedStoryIntroOfLevel(GameManager.instance.GetCurrentLevelId()))
      {
        // The intro is marked watched before it plays, so leaving mid-intro does not replay it.
        GameManager.instance.SetWatchedStoryIntroOfLevel(GameManager.instance.GetCurrentLevelId());

        if (lstGoParentAction.Count != 0)
        {
          // The list is rebuilt on each start, so it holds only the actions now under the parents
          // and no duplicates from an earlier run.
          lstActionIntro.Clear();

          for (int i = 0; i < lstGoParentAction.Count; i++)
            lstActionIntro.AddRange(lstGoParentAction[i].GetComponentsInChildren<ActionController>());
          StartCoroutine(IEStoryStart());
        }
        else
        {
          StartCoroutine(IEStoryStartNoParent());
        }
      }
      else
      {
        storyStartEvent?.Invoke();
        StartCoroutine(IELevelStaret());
      }
    }

    public void OnSkipIntroButtonEvent()
    {
      // Skip works only while the intro plays, so a second press cannot fire the skip ad again.
      if (isPlayingIntro)
      {
        isPlayingIntro = false;
        if (GamePlayController.instance.IsIntersAdsEligible(Navigation.NextStage))
          GamePlayController.instance.ShowInterstitialAd();
        GameManager.instance.SetWatchedStoryIntroOfLevel(GameManager.instance.GetCurrentLevelId());

        if (lstGoParentAction.Count != 0)
        {
          lstActionIntro.Clear();

          for (int i = 0; i < lstGoParentAction.Count; i++)
            lstActionIntro.AddRange(lstGoParentAction[i].GetComponentsInChildren<ActionController>());

          // Each action is told to skip. IEStoryStart keeps running but ends on its own, since
          // isPlayingIntro is already false.
          foreach (var item in lstActionIntro)
            item.OnSkipAction();


          levelStartEvent?.Invoke();
          StartCoroutine(IELevelStaret());
        }
        else
        {
          // With no action parents, only the timed coroutine is running. Stopping it keeps it from
          // raising levelStartEvent a second time.
          StopAllCoroutines();
          StartLevelWithoutIntro();
        }
      }
    }

    void OnActionFadeScene()
    {
      // A do-nothing tween acts as a 0.5 s timer that raises levelStartEvent when it completes.
      Tween fade = DOTween.To(() => 0, x => { }, 0, 0.5f);
      fade.OnComplete(InvokeOnfadeOut);
    }

    void InvokeOnfadeOut()
    {
      levelStartEvent?.Invoke();
    }

    void StartLevelWithoutIntro()
    {
      storyStartEvent?.Invoke();
      levelStartEvent?.Invoke();
      DOVirtual.DelayedCall(0.2f, () =>
      {
        GameManager.instance.currentState = GameState.GamePlay;
      });
    }

    // Every stage of the level is shown.
    void setActiveEachStage()
    {
      foreach (StageController stage in levelController.GetComponentsInChildren<StageController>(true))
        stage.gameObject.SetActive(true);
    }

    // The intro's actions play; the level starts once the longest has ended, unless a skip came first.
    IEnumerator IEStoryStart()
    {
      isPlayingIntro = true;
      GameEvent.UIManager.TriggerActiveSkipIntro(true);
      storyStartEvent?.Invoke();
      float end = Time.time;
      foreach (ActionController action in lstActionIntro)
      {
        action.OnAction();
        // The end time is the latest delay plus duration among the actions. For example, actions
        // of 1 + 2 s and 0.5 + 3 s give now + 3.5 s. With no actions the end time stays at now.
        end = Mathf.Max(end, Time.time + action.timeDelay + action.timeAction);
      }
      yield return new WaitUntil(() => !isPlayingIntro || Time.time >= end);
      // A skip during the wait clears the flag, and the skip handler has then started the level
      // itself.
      if (!isPlayingIntro)
        yield break;
      isPlayingIntro = false;
      levelStartEvent?.Invoke();
      yield return IELevelStaret();
    }

    IEnumerator IEStoryStartNoParent()
    {
      isPlayingIntro = true;
      GameEvent.UIManager.TriggerActiveSkipIntro(true);
      storyStartEvent?.Invoke();
      yield return new WaitForSeconds(1f);
      isPlayingIntro = false;
      levelStartEvent?.Invoke();
      yield return IELevelStaret();
    }

    // The intro is over: the skip button goes and the level starts as a tap on the screen starts it.
    IEnumerator IELevelStaret()
    {
      GameEvent.UIManager.TriggerActiveSkipIntro(false);
      yield return new WaitForSeconds(0.5f);
      GameEvent.UIManager.TriggerTapScreenToStart();
    }
  }
}
