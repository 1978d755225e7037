/*
 * Root of a level prefab. On Start it gathers its stages and runs its start calls.
 * GamePlayController then drives it: GameOn sets the intro state, and StartPlayLevel sets the play
 * state, shows the progress bar and starts the stage at currentStage, which is an index into
 * lstStageController.
 */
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

		/// <summary>
		/// The progress bar's stage count comes from this field, not from the list's size.
		/// </summary>
		public int countStageShowInLevel;

		[HideInInspector]
		public int currentStage;

		[SerializeField]
		private ClipController storyActionClip;

		[Space]
		public UnityEvent eventStartCallStage;

		private int levelId;
		public int LevelId
		{
			get { return levelId; }
			set { levelId = value; }
		}

		// The level's own start calls run before its story intro.
		private void StartThenItroduction()
		{
			eventStartCallStage?.Invoke();
		}

		// The stages are the level's children, in their order.
		private void Start()
		{
			// Inactive stages are included. The list fills only in Start, so a stage started
			// before then would find it empty.
			lstStageController.AddRange(GetComponentsInChildren<StageController>(true));
			StartThenItroduction();
		}

		public void GameOn()
		{
			GameManager.instance.currentState = GameState.LevelIntro;
		}

		public void StartPlayLevel()
		{
			GameManager.instance.currentState = GameState.GamePlay;
			// The level number shown is one-based; LevelId 0 shows as 1.
			GameEvent.UIManager.TriggerShowProgressBar(countStageShowInLevel, levelId + 1);
			lstStageController[currentStage].OnStartStage();
		}

		public void StartLastIntro()
		{
			lstStageController[currentStage].StartLastIntroClip();
		}

		public void StartStoryAction()
		{
			storyActionClip.OnPlayClip();
		}

		public void ActionHideAllUI()
		{
			Menu.instance.HideAllUI();
		}

		// A level past the unlocked one does not start.
		public void OnLockLevelEvent()
		{
			Debug.Log("Level " + (levelId + 1) + " is locked");
		}
	}
}
