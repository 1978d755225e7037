/*
 * Pauses and resumes the listed Spine skeletons on the dispatcher's stop and start animation
 * events by setting their time scale. The listener instances are created in OnEnable and the same
 * ones are removed in OnDisable.
 */
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

namespace QuariRen.Stick
{
	public class JoyCharacterController : MonoBehaviour
	{
		public List<SkeletonAnimation> lstAnimation = new List<SkeletonAnimation>();

		private StartAnimationEvent startAnimationEvent;

		private StopAnimationEvent stopAnimationEvent;

		private void OnEnable()
		{
			startAnimationEvent = new StartAnimationEvent(OnStartAnimation);
			EventDispatcher.AddListener(startAnimationEvent);
			stopAnimationEvent = new StopAnimationEvent(OnStopAnimation);
			EventDispatcher.AddListener(stopAnimationEvent);
		}

		private void OnDisable()
		{
			EventDispatcher.RemoveListener(startAnimationEvent);
			EventDispatcher.RemoveListener(stopAnimationEvent);
		}

		private void OnStopAnimation()
		{
			foreach (SkeletonAnimation anim in lstAnimation)
				anim.timeScale = 0f;
		}

		private void OnStartAnimation()
		{
			// The scale goes back to 1, not to whatever speed the skeleton had before the pause.
			foreach (SkeletonAnimation anim in lstAnimation)
				anim.timeScale = 1f;
		}
	}
}
