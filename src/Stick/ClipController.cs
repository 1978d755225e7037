/*
 * Plays one clip of a stage and acts on its end according to the clip type. Playing announces the
 * start, runs the start calls and triggers every ActionController below the clip. Ending an intro
 * opens the stage's choice. Ending a pass logs analytics, moves the progress bar, plays a sound
 * and then goes on to the next stage or the level win. Ending a fail logs, marks the bar and
 * triggers the level loss. The owning stage is read from the parent when the clip is enabled.
 */
using DG.Tweening;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.Events;

namespace QuariRen.Stick
{
	public class ClipController : MonoBehaviour
	{
		[HideInInspector]
		public int id;

		public ClipType clipType;

		[SerializeField]
		private StageController nextStage;

		[SerializeField]
		private bool isFadeNextStage;

		[SerializeField]
		private bool isSaveHer;

		[Space]
		public UnityEvent eventStartCall = new UnityEvent();

		private StageController curentStage;

		private void OnEnable()
		{
			// The clip must sit directly under a StageController; otherwise curentStage is null
			// and the intro end and analytics calls fail on it.
			curentStage = transform.parent.GetComponent<StageController>();
		}

		private void OnDisable()
		{
		}

		private void Start()
		{
			// The id is the clip's position among its siblings, so reordering them changes the id
			// that the test events report.
			id = transform.GetSiblingIndex();
		}

		// Runs the clip's start calls and its actions; the last action's callback ends the clip.
		public void OnPlayClip()
		{
			EventDispatcher.GetEvent<TestClipStartEvent>()?.Invoke(id, clipType);
			eventStartCall?.Invoke();
			foreach (ActionController action in GetComponentsInChildren<ActionController>())
				action.OnAction();
		}

		public void OnEndClip()
		{
			EventDispatcher.GetEvent<TestClipEndEvent>()?.Invoke(id, clipType);
			// Any other clip type ends with only the end event.
			switch (clipType)
			{
				case ClipType.StageIntro:
					curentStage.OnShowItemButtonEndIntro();
					break;
				case ClipType.Pass:
					InvokeOnSuccess();
					break;
				case ClipType.Fail:
					InvokeOnFail();
					break;
			}
		}

		private void InvokeOnSuccess()
		{
			LogStageCompletion();
			LogStagePlayed(true);
			GameEvent.UIManager.TriggerChangeProgressBar(ProgressBarItemType.Pass);
			SoundController.instance.PlaySfxIfExist(SoundController.instance.StageSuccess);
			ProcessNextStage();
		}

		private void LogStageCompletion()
		{
			// The stage parameter is the stage's own id field, not its index in the level's list.
			FirebaseAnalytics.LogEvent("stage_completion", new Parameter("level", LevelName()), new Parameter("stage", curentStage.id));
		}

		private void LogStagePlayed(bool isSuccess)
		{
			FirebaseAnalytics.LogEvent("stage_played", new Parameter("level", LevelName()), new Parameter("stage", curentStage.id), new Parameter("success", isSuccess ? 1 : 0));
		}

		private string LevelName()
		{
			// The name is looked up from the loaded level's LevelId, so a level must be loaded in
			// GamePlayController.
			return GameConfigManager.Instance.LevelConfig.GetLevelName(GamePlayController.instance.currentLevel.LevelId);
		}

		private void InvokeOnFail()
		{
			LogStagePlayed(false);
			GameEvent.UIManager.TriggerChangeProgressBar(ProgressBarItemType.Fail);
			SoundController.instance.PlaySfxIfExist(SoundController.instance.StageFail);
			GameEvent.Gameplay.TriggerLevelLose(isSaveHer);
		}

		private void OnNextStage(int id)
		{
			EventDispatcher.GetEvent<StartNextStageEvent>()?.Invoke(id);
			// HandleFinishStage finds the stage by this id in the level's list and starts it.
			GamePlayController.instance.HandleFinishStage(id);
		}

		/// <summary>
		/// A pass moves on to nextStage, after the scene fade when isFadeNextStage; with no next
		/// stage the level is won.
		/// </summary>
		private void ProcessNextStage()
		{
			if (nextStage == null)
			{
				GameEvent.Gameplay.TriggerLevelWin(isSaveHer);
				return;
			}
			if (!isFadeNextStage)
			{
				OnNextStage(nextStage.id);
				return;
			}
			GameEvent.TriggerActionFadeScene();
			// For example, a pass at time t triggers the fade at t, and the next stage starts at t
			// + 0.5 s.
			DOVirtual.DelayedCall(0.5f, () => OnNextStage(nextStage.id));
		}
	}
}
