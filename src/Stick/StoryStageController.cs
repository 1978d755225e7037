using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

namespace QuariRen.Stick
{
  public partial class StoryStageController : MonoBehaviour
  {
    /// <summary>
    /// Each listed object is searched with GetComponentsInChildren, so intro actions may sit
    /// anywhere under it.
    /// </summary>
    [SerializeField] List<GameObject> lstGoParentAction;
    List<ActionController> lstActionIntro = new List<ActionController>();
    [Space]
    public UnityEvent storyStartEvent;
    public UnityEvent levelStartEvent;

    LevelController levelController;
    int id;

    void Awake()
    {
      // The sibling index under the level object is used as this stage's id.
      id = transform.GetSiblingIndex();
      levelController = transform.parent.GetComponent<LevelController>();
      setActiveEachStage();
    }

    void Start()
    {
      // Clamped to the last level index so a saved unlocked level past the end still counts the
      // final level as unlocked.
      int _unlockLevel = Mathf.Min(GameManager.instance.userData.unlocked_level, LevelManager.instance.Levels.Count - 1);
      // This compares the parent level's sibling index, not this stage's, against the unlocked
      // level.
      if(transform.parent.GetSiblingIndex() <= _unlockLevel)
      {
        if(ProfileManagerEX.Instance.GetActiveEffectType() == EffActiveType.FlashLight)
        {
          ProfileManagerEX.Instance.UpdateEffectDataOnGameplayStart();
        }
        else
        {
          // Deferred 0.1s rather than started in Start, so other objects' Start calls have run
          // first.
          Invoke(nameof(OnStartStage), 0.1f);
        }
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
      GameEvent.Game.ProfileManagerEXEffectEvent += setActiveEachStage;
    }

    void OnDisable()
    {
      GameEvent.ActionFadeScene -= OnActionFadeScene;
      GameEvent.UIManager.SkipIntroButtonEvent -= OnSkipIntroButtonEvent;
      GameEvent.Game.ProfileManagerEXEffectEvent -= setActiveEachStage;
    }

    public void OnStartStage()
    {
      // At an unlocked level of 1000 or more no intro or level start runs at all.
      if (GameManager.instance.userData.unlocked_level >= 1000)
        return;

      if (!GameManager.instance.HasWatchedStoryIntroOfLevel(GameManager.instance.GetCurrentLevelId()))
      {
        // Marked watched before playing, so an intro interrupted midway is not replayed next time.
        GameManager.instance.SetWatchedStoryIntroOfLevel(GameManager.instance.GetCurrentLevelId());

        if (lstGoParentAction.Count != 0)
        {
          lstActionIntro.Clear();

          for (int i = 0; i < lstGoParentAction.Count; i++)
            lstActionIntro.AddRange(lstGoParentAction[i].GetComponentsInChildren<ActionController>());

          if (System.Array.Exists(lstActionIntro.ToArray(), x => x.ActionFunc == ActionFunc.USE_SKILL_POWER))
          {
            ActionController actionController = System.Array.Find(lstActionIntro.ToArray(), x => x.ActionFunc == ActionFunc.USE_SKILL_POWER);
            // Only the first USE_SKILL_POWER action is kept; later ones with a higher OrderIndex
            // are dropped.
            lstActionIntro.RemoveAll(x => x.ActionFunc == ActionFunc.USE_SKILL_POWER && x.OrderIndex > actionController.OrderIndex);
          }
          GameEvent.Game.TriggerDisableButtonPower();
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
      // Skip does nothing once the intro is marked watched, so a second press cannot fire the skip
      // ad again.
      if (!GameManager.instance.HasWatchedStoryIntroOfLevel(GameManager.instance.GetCurrentLevelId()))
      {
        GameEvent.Game.TriggerOnSkipIntroAds();
        GameManager.instance.SetWatchedStoryIntroOfLevel(GameManager.instance.GetCurrentLevelId());

        if (lstGoParentAction.Count != 0)
        {
          lstActionIntro.Clear();

          for (int i = 0; i < lstGoParentAction.Count; i++)
            lstActionIntro.AddRange(lstGoParentAction[i].GetComponentsInChildren<ActionController>());

          foreach (var item in lstActionIntro)
            item.OnSkipAction();

          if (ItemGameplayManager.Instance != null)
          {
            ItemGameplayManager.Instance.OnDestroyObject();
          }

          GameEvent.Game.TriggerOnCheckButtonPowerPrepare();

          levelStartEvent?.Invoke();
          StartCoroutine(IELevelStaret());
        }
        else
        {
          // Stops the no-parent intro coroutine so it cannot start the level a second time.
          StopAllCoroutines();
          StartLevelWithoutIntro();
        }
      }
    }

    void OnActionFadeScene()
    {
      // An empty 0.5s tween used purely as a timer before raising levelStartEvent.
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
      // The power button opens 1s later, after the 0.2s state reset below has run.
      DOVirtual.DelayedCall(1f, () =>
      {
        GameEvent.Game.TriggerOnOpenPowerButton();
      });
      GameEvent.Game.TriggerOnCheckButtonPowerPrepare();
      DOVirtual.DelayedCall(0.2f, () =>
      {
        GameManager.instance.currentState = GameState.Init;
        GameEvent.UIManager.TriggerFadeState(false);
        GameEvent.UIManager.TriggerOnUpdateTextStartClick();
        GameEvent.Game.TriggerOnHideSignText();
      });
    }
  }
}
