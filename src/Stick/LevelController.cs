using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace QuariRen.Stick
{
	public class LevelController : MonoBehaviour
	{
		public Camera cameraLevel;

		[HideInInspector]
		public List<StageController> lstStageController = new List<StageController>();

		public int countStageShowInLevel;

		[HideInInspector]
		public int currentStage;

		[SerializeField]
		private ClipController storyActionClip;

		/// <summary>
		/// Space only adds a gap in the Inspector and has no runtime effect.
		/// </summary>
		[Space]
		public UnityEvent eventStartCallStage;

		private int levelId;
		/// <summary>
		/// Plain wrapper with no range check; any int, including negative, is stored as given.
		/// </summary>
		public int LevelId
		{
			get { return levelId; }
			set { levelId = value; }
		}

		private void StartThenItroduction()
		{
		}

		private void Start()
		{
		}

		public void GameOn()
		{
		}

		public void StartPlayLevel()
		{
		}

		public void StartLastIntro()
		{
		}

		public void StartStoryAction()
		{
		}

		public void ActionHideAllUI()
		{
		}
	}
}
