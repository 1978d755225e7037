using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;

namespace QuariRen.Stick;

public class ActionController : MonoBehaviour
{
	public ActionType actionType;

	public ActionType newActionType;

	public float timeDelay;

	public float timeAction;

	public float valueFloatTo;

	public bool valueBoolTo;

	public int valueIntTo;

	public Vector3 valueVectorTo;

	public Vector3 valueVectorTo2;

	public Vector3 valueVectorTo3;

	public AnimType animType;

	public SkeletonAnimation animationGO;

	/// <summary>
	/// The dataField string must match the animationGO field name, because the inspector reads
	/// animation names from that skeleton; renaming the field without updating this string breaks
	/// the dropdown.
	/// </summary>
	[SpineAnimation(dataField = "animationGO", includeNone = true)]
	public string nameAnim;

	public bool HaveAnimTrack1;

	/// <summary>
	/// Uses the same skeleton as nameAnim, so both lists come from animationGO.
	/// </summary>
	[SpineAnimation(dataField = "animationGO", includeNone = true)]
	public string nameAnimTrack1;

	[SpineSkin]
	public string nameSkin;

	public bool isSetMixForAnim;

	public float valueAnimMix;

	/// <summary>
	/// The inspector keeps this between 0 and 1, so this field can only slow the skeleton or stop
	/// it.
	/// </summary>
	[Range(0f, 1f)]
	public float timeScaleAnim;

	public float jumpPower;

	public int numJump;

	public List<GameObject> goTarget;

	public Ease easeType;

	public List<SpriteRenderer> LstSprite;

	public Camera currentCamera;

	public float timeDuration;

	public int countLoop;

	public LoopType loopType;

	/// <summary>
	/// Unity's Range attribute also works on int fields, so the inspector limits this to whole
	/// values from 1 to 10.
	/// </summary>
	[Range(1f, 10f)]
	public int vibrato;

	/// <summary>
	/// The inspector limits this to whole values from 1 to 90.
	/// </summary>
	[Range(1f, 90f)]
	public int randomness;

	public GameObject goCamera;

	public UnityEvent CallBackEvent;

	public ActionController targetAction;

	public AudioClip audioClip;

	private Tweener tweener;

	private Sequence sequence;

	private bool hasStopped;

	private void Start()
	{
		// A level prefab cannot hold the scene's camera, so the main camera is the default.
		if (currentCamera == null)
			currentCamera = Camera.main;
		if (goCamera == null && currentCamera != null)
			goCamera = currentCamera.gameObject;
	}

	private void OnDestroy()
	{
		StopAction();
	}

	/// <summary>
	/// Stops what is running or waiting, and keeps OnAction from playing until ResetAction.
	/// </summary>
	public void StopAction()
	{
		hasStopped = true;
		tweener.Kill();
		sequence.Kill();
		CancelInvoke();
		StopAllCoroutines();
		StopSound();
	}

	public void ResetAction()
	{
		StopAction();
		hasStopped = false;
	}

	/// <summary>
	/// A skipped intro: running tweens jump to their end, and nothing waiting is played.
	/// </summary>
	public void OnSkipAction()
	{
		sequence.Kill(true);
		ResetAction();
	}

	/// <summary>
	/// Plays actionType after timeDelay; CallBackEvent follows timeAction later, whatever the kind.
	/// </summary>
	public void OnAction()
	{
		if (hasStopped)
			return;
		tweener = DOVirtual.DelayedCall(timeDelay, () =>
		{
			switch (actionType)
			{
				case ActionType.Anim: OnActionAnim(); break;
				case ActionType.Move:
				case ActionType.MoveBy:
				case ActionType.Scale:
				case ActionType.Rotation:
				case ActionType.Jump: HandleGoTargetActions(); break;
				case ActionType.Active: OnActionActive(); break;
				case ActionType.Fade: OnActionFade(); break;
				case ActionType.FadeScene: OnActionFadeScene(); break;
				case ActionType.ZoomCamera: OnActionZoomCamera(); break;
				case ActionType.Shake: OnActionShake(); break;
				case ActionType.ChangeOrderLayer: OnActionChangeOrderLayer(); break;
				case ActionType.FadeSpine: OnActionFadeSpine(); break;
				case ActionType.KillAll: OnActionKillAll(); break;
				case ActionType.Init: OnActionInit(); break;
				case ActionType.MoveCombo: OnActionMoveCombo(); break;
				case ActionType.BgLoop: OnActionBgLoop(LoopDirection.Horizontal); break;
				case ActionType.BgLoopY: OnActionBgLoop(LoopDirection.Vertical); break;
				case ActionType.StopAction: OnActionStopAction(); break;
				case ActionType.ResetAction: OnActionResetAction(); break;
				case ActionType.SoundIfExist: OnActionSoundIfExist(); break;
				case ActionType.SoundRepeat: OnActionSoundRepeat(); break;
				case ActionType.PlaySoundBg: OnActionPlaySoundBg(); break;
				case ActionType.ReturnSoundBg: OnActionReturnSoundBg(); break;
				case ActionType.ChangeSkinAnim: OnChangeAnimSkin(); break;
				case ActionType.TimeScaleAnim: OnChangeTimeScaleAnim(); break;
				case ActionType.Virbrate: OnActionVirbrate(); break;
			}
			Invoke(nameof(InvokeCallBack), timeAction);
		});
	}

	private void OnActionActive()
	{
		foreach (GameObject go in goTarget)
			go.SetActive(valueBoolTo);
	}

	/// <summary>
	/// Covers the scene (LstSprite) in timeAction, holds timeDuration, then uncovers it; the stage
	/// hears GameEvent.ActionFadeScene and starts the level under the cover.
	/// </summary>
	private void OnActionFadeScene()
	{
		GameEvent.TriggerActionFadeScene();
		foreach (SpriteRenderer sprite in LstSprite)
			sprite.DOFade(1f, timeAction);
		Invoke(nameof(InvokeOnfadeOut), timeAction + timeDuration);
	}

	private void InvokeOnfadeOut()
	{
		foreach (SpriteRenderer sprite in LstSprite)
			sprite.DOFade(0f, timeAction);
	}

	/// <summary>
	/// Stops every action under the targets, hidden ones too.
	/// </summary>
	private void OnActionKillAll()
	{
		foreach (GameObject go in goTarget)
			foreach (ActionController action in go.GetComponentsInChildren<ActionController>(true))
				action.StopAction();
	}

	private void OnActionZoomCamera()
	{
		tweener = DOTween.To(() => currentCamera.orthographicSize, x => currentCamera.orthographicSize = x, valueFloatTo, timeAction).SetEase(easeType);
	}

	private void OnActionAnim()
	{
		SetupAnim(animType == AnimType.Loop);
	}

	private void SetupAnim(bool isLoop)
	{
		TrackEntry entry = animationGO.state.SetAnimation(0, nameAnim, isLoop);
		if (isSetMixForAnim)
			entry.MixDuration = valueAnimMix;
		if (HaveAnimTrack1)
			animationGO.state.SetAnimation(1, nameAnimTrack1, isLoop);
		SetupTimeScaleForAnim();
	}

	/// <summary>
	/// A played animation runs at normal speed again after a TimeScaleAnim action.
	/// </summary>
	private void SetupTimeScaleForAnim()
	{
		animationGO.timeScale = 1f;
	}

	private void OnActionChangeOrderLayer()
	{
		foreach (GameObject go in goTarget)
			go.GetComponent<Renderer>().sortingOrder = valueIntTo;
	}

	private void OnActionFadeSpine()
	{
		tweener = DOTween.To(() => animationGO.skeleton.A, a => animationGO.skeleton.A = a, valueFloatTo, timeAction).SetEase(easeType);
	}

	private void OnActionShake()
	{
		tweener = goCamera.transform.DOShakePosition(timeAction, valueFloatTo, vibrato, randomness).SetLoops(countLoop, loopType);
	}

	/// <summary>
	/// Ends the shake at once with the camera back in place (a looping shake never ends by itself).
	/// </summary>
	public void OnCompletedShake()
	{
		tweener.Kill(true);
	}

	private void InvokeCallBack()
	{
		CallBackEvent?.Invoke();
	}

	/// <summary>
	/// Puts the targets at once where MoveCombo takes them: valueVectorTo, valueVectorTo2 (angles)
	/// and valueVectorTo3 (scale).
	/// </summary>
	private void OnActionInit()
	{
		foreach (GameObject go in goTarget)
		{
			go.transform.localPosition = valueVectorTo;
			go.transform.localEulerAngles = valueVectorTo2;
			go.transform.localScale = valueVectorTo3;
		}
	}

	private void OnActionMoveCombo()
	{
		sequence = DOTween.Sequence();
		foreach (GameObject go in goTarget)
		{
			sequence.Insert(0f, go.transform.DOLocalMove(valueVectorTo, timeAction).SetEase(easeType));
			sequence.Insert(0f, go.transform.DORotate(valueVectorTo2, timeAction).SetEase(easeType));
			sequence.Insert(0f, go.transform.DOScale(valueVectorTo3, timeAction).SetEase(easeType));
		}
	}

	private void OnActionBgLoop(LoopDirection loopDirection)
	{
		StartCoroutine(Loop());

		IEnumerator Loop()
		{
			while (true)
			{
				UpdateChildrenLocalPosition(loopDirection);
				yield return null;
			}
		}
	}

	/// <summary>
	/// The targets' children are tiles valueVectorTo apart (x or y), laid from 0 on: each moves
	/// valueFloatTo a second, and one that leaves the row wraps to its other end.
	/// </summary>
	private void UpdateChildrenLocalPosition(LoopDirection loopDirection)
	{
		bool horizontal = loopDirection == LoopDirection.Horizontal;
		float size = horizontal ? valueVectorTo.x : valueVectorTo.y;
		foreach (GameObject go in goTarget)
			foreach (Transform child in go.transform)
			{
				Vector3 position = child.localPosition;
				float at = (horizontal ? position.x : position.y) + valueFloatTo * Time.deltaTime;
				if (at < -size)
					at += size * go.transform.childCount;
				else if (at > size * (go.transform.childCount - 1))
					at -= size * go.transform.childCount;
				child.localPosition = horizontal ? new Vector3(at, position.y, position.z) : new Vector3(position.x, at, position.z);
			}
	}

	private void OnActionStopAction()
	{
		targetAction.StopAction();
	}

	/// <summary>
	/// Plays targetAction again from the start, even after a StopAction.
	/// </summary>
	private void OnActionResetAction()
	{
		targetAction.ResetAction();
		targetAction.OnAction();
	}

	private void OnActionFade()
	{
		sequence = DOTween.Sequence();
		foreach (SpriteRenderer sprite in LstSprite)
			sequence.Insert(0f, sprite.DOFade(valueFloatTo, timeAction).SetEase(easeType));
	}

	/// <summary>
	/// One sequence moves all targets together, countLoop times (-1: for ever).
	/// </summary>
	private void HandleGoTargetActions()
	{
		sequence = DOTween.Sequence();
		bool firstAdd = true;
		for (int i = 0; i < goTarget.Count; i++)
		{
			switch (actionType)
			{
				case ActionType.Move: firstAdd = OnActionMove(firstAdd, i); break;
				case ActionType.MoveBy: firstAdd = OnActionMoveBy(firstAdd, i); break;
				case ActionType.Rotation: firstAdd = OnActionRotate(firstAdd, i); break;
				case ActionType.Jump: firstAdd = OnActionJump(firstAdd, i); break;
				case ActionType.Scale: firstAdd = OnActionScale(firstAdd, i); break;
			}
		}
		sequence.SetLoops(countLoop, loopType);
	}

	/// <summary>
	/// The first tween is appended and the others start with it; returns the next firstAdd.
	/// </summary>
	private bool AddToSequence(bool firstAdd, Tween tween)
	{
		tween.SetEase(easeType);
		if (firstAdd)
			sequence.Append(tween);
		else
			sequence.Insert(0f, tween);
		return false;
	}

	private bool OnActionMove(bool firstAdd, int i)
	{
		return AddToSequence(firstAdd, goTarget[i].transform.DOLocalMove(valueVectorTo, timeAction));
	}

	private bool OnActionMoveBy(bool firstAdd, int i)
	{
		return AddToSequence(firstAdd, goTarget[i].transform.DOLocalMove(goTarget[i].transform.localPosition + valueVectorTo, timeAction));
	}

	private bool OnActionRotate(bool firstAdd, int i)
	{
		return AddToSequence(firstAdd, goTarget[i].transform.DORotate(valueVectorTo, timeAction));
	}

	private bool OnActionJump(bool firstAdd, int i)
	{
		return AddToSequence(firstAdd, goTarget[i].transform.DOLocalJump(valueVectorTo, jumpPower, numJump, timeAction));
	}

	private bool OnActionScale(bool firstAdd, int i)
	{
		return AddToSequence(firstAdd, goTarget[i].transform.DOScale(valueVectorTo, timeAction));
	}

	private void OnChangeAnimSkin()
	{
		animationGO.skeleton.SetSkin(nameSkin);
		animationGO.skeleton.SetToSetupPose();
	}

	private void OnActionSoundIfExist()
	{
		SoundController.instance.PlaySfxIfExist(audioClip);
	}

	private void OnActionPlaySoundBg()
	{
		SoundController.instance.PlayMusicBg(audioClip);
	}

	/// <summary>
	/// Back to the current level's own music after PlaySoundBg.
	/// </summary>
	private void OnActionReturnSoundBg()
	{
		SoundController.instance.PlayBgCustomEpisode(GameManager.instance.GetCurrentLevelId());
	}

	private void OnChangeTimeScaleAnim()
	{
		animationGO.timeScale = timeScaleAnim;
	}

	/// <summary>
	/// countLoop -1 loops audioClip until StopSound; otherwise it plays countLoop times in a row.
	/// </summary>
	private void OnActionSoundRepeat()
	{
		if (countLoop < 0)
			PlaySoundLoop();
		else
			PlaySoundCount();
	}

	private void PlaySoundLoop()
	{
		if (VibrationManager.IsSoundEnabled())
			SoundController.instance.PlaySfxFromList(audioClip, 1f);
	}

	private void PlaySoundCount()
	{
		sequence = DOTween.Sequence().AppendCallback(() => SoundController.instance.PlaySfxIfExist(audioClip)).AppendInterval(audioClip.length).SetLoops(countLoop);
	}

	public void StopSound()
	{
		if (actionType == ActionType.SoundRepeat)
			SoundController.instance.StopSFX(audioClip);
	}

	public void OnActionVirbrate()
	{
		if (VibrationManager.IsVibrationEnabled())
			VibratorController.Vibrate();
	}
}
