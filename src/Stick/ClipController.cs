using UnityEngine;
using UnityEngine.Events;

namespace QuariRen.Stick
{
	/// <summary>
	/// Plays one clip within a stage; the Inspector fields choose which stage follows and how.
	/// </summary>
	public class ClipController : MonoBehaviour
	{
		/// <summary>
		/// Public so Unity serializes it, but hidden so it can't be edited in the Inspector.
		/// </summary>
		[HideInInspector]
		public int id;

		public ClipType clipType;

		[SerializeField]
		private StageController nextStage;

		[SerializeField]
		private bool isFadeNextStage;

		[SerializeField]
		private bool isSaveHer;

		/// <summary>
		/// Initialized here so the event is never null when a new component is created; Inspector
		/// listeners are serialized into it.
		/// </summary>
		[Space]
		public UnityEvent eventStartCall = new UnityEvent();

		private StageController curentStage;

		/// <summary>
		/// Unity calls this on every enable, so handlers added here must be removed in OnDisable or
		/// they pile up.
		/// </summary>
		private void OnEnable()
		{
		}

		private void OnDisable()
		{
		}

		private void Start()
		{
		}

		public void OnPlayClip()
		{
		}

		public void OnEndClip()
		{
		}

		private void InvokeOnSuccess()
		{
		}

		private void LogStageCompletion()
		{
		}

		private void LogStagePlayed(bool isSuccess)
		{
		}

		private void InvokeOnFail()
		{
		}

		private void OnNextStage(int id)
		{
		}

		private void ProcessNextStage()
		{
		}
	}
}
