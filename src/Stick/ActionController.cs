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
	}

	private void OnDestroy()
	{
	}

	public void StopAction()
	{
	}

	public void ResetAction()
	{
	}

	public void OnAction()
	{
	}

	private void OnActionActive()
	{
	}

	private void OnActionFadeScene()
	{
	}

	private void InvokeOnfadeOut()
	{
	}

	private void OnActionKillAll()
	{
	}

	private void OnActionZoomCamera()
	{
	}

	private void OnActionAnim()
	{
	}

	private void SetupAnim(bool isLoop)
	{
	}

	private void SetupTimeScaleForAnim()
	{
	}

	private void OnActionChangeOrderLayer()
	{
	}

	private void OnActionFadeSpine()
	{
	}

	private void OnActionShake()
	{
	}

	public void OnCompletedShake()
	{
	}

	private void InvokeCallBack()
	{
	}

	private void OnActionInit()
	{
	}

	private void OnActionMoveCombo()
	{
	}

	private void OnActionBgLoop(LoopDirection loopDirection)
	{
	}

	private void UpdateChildrenLocalPosition(LoopDirection loopDirection)
	{
	}

	private void OnActionStopAction()
	{
	}

	private void OnActionResetAction()
	{
	}

	private void OnActionFade()
	{
	}

	private void HandleGoTargetActions()
	{
	}

	private bool OnActionMove(bool firstAdd, int i)
	{
		return false;
	}

	private bool OnActionMoveBy(bool firstAdd, int i)
	{
		return false;
	}

	private bool OnActionRotate(bool firstAdd, int i)
	{
		return false;
	}

	private bool OnActionJump(bool firstAdd, int i)
	{
		return false;
	}

	private bool OnActionScale(bool firstAdd, int i)
	{
		return false;
	}

	private void OnChangeAnimSkin()
	{
	}

	private void OnActionSoundIfExist()
	{
	}

	private void OnActionPlaySoundBg()
	{
	}

	private void OnActionReturnSoundBg()
	{
	}

	private void OnChangeTimeScaleAnim()
	{
	}

	private void OnActionSoundRepeat()
	{
	}

	private void PlaySoundLoop()
	{
	}

	private void PlaySoundCount()
	{
	}

	public void StopSound()
	{
	}

	public void OnActionVirbrate()
	{
	}
}
