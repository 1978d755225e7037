/*
 * Exercises the auto-run test tool that is enabled by Scene.Build(true). It checks that level one
 * plays to its win without taps and moves on, and that the next-stage button waits while a clip
 * plays. It also checks the repeat mode's level choice and the screenshot button. Tests record
 * progress through EventDispatcher listeners added before the build and wait on them with a
 * RunUntil that does not assert.
 */
using System;
using System.Collections.Generic;
using System.IO;
using QuariRen.Example;
using QuariRen.Stick;
using UnityEngine;
using Xunit;

namespace QuariRen.Tests
{
    public class TestToolTests : GameTest
    {
        /// <summary>
        /// This loop only waits, up to the given seconds, so each caller asserts the outcome
        /// afterwards.
        /// </summary>
        static void RunUntil(Func<bool> done, float seconds)
        {
            for (float t = 0; t < seconds && !done(); t += Host.FrameTime)
                Host.Run(Host.FrameTime);
        }

        [Fact]
        public void TheAutoRunPlaysLevelOneToItsWinWithoutTapsAndGoesOnToLevelTwo()
        {
            bool won = false;
            var stages = new List<int>();
            EventDispatcher.AddListener<TestLevelWinEvent>(() => won = true);
            EventDispatcher.AddListener<TestStageStartEvent>(stage => stages.Add(stage.id));
            Scene.Build(true);
            RunUntil(() => won, 30);
            Assert.True(won);
            // Stages 0 and 1 start in that order, and the win unlocks level 1 in both the user
            // data and the level list.
            Assert.Equal(new[] { 0, 1 }, stages);
            Assert.Equal(1, GameManager.instance.userData.unlocked_level);
            Assert.True(LevelManager.Instance.Levels[1].unlocked);
            // A further 1.5 seconds lets the tool move on to level id 1 with the win popup gone.
            Host.Run(1.5f);
            Assert.Equal(1, GamePlayController.instance.currentLevel.LevelId);
            Assert.False(Host.Find("WinPopup") != null);
        }

        [Fact]
        public void TheNextStageButtonIsIgnoredWhileAClipPlaysAndPassesAnOpenChoice()
        {
            bool started = false, choosing = false;
            EventDispatcher.AddListener<TestStageStartEvent>(stage => started = true);
            // The flag is set once a stage-intro clip ends, and the |= keeps it true through later
            // clip ends.
            EventDispatcher.AddListener<TestClipEndEvent>((id, type) => choosing |= type == ClipType.StageIntro);
            Scene.Build(true);
            RunUntil(() => started, 30);
            // The tap finds the button during the intro clip, but the stage stays at 0 until the
            // clip ends.
            Assert.True(Host.Tap("NextStageButton"));
            RunUntil(() => choosing, 5);
            Assert.Equal(0, GamePlayController.instance.currentLevel.currentStage);

            // Once the choice is open, the tap advances to stage 1 and removes both the choice and
            // the button.
            Assert.True(Host.Tap("NextStageButton"));
            Assert.Equal(1, GamePlayController.instance.currentLevel.currentStage);
            Assert.True(Host.Find("ChooseStagePopup") == null && Host.Find("NextStageButton") == null);
        }

        [Fact]
        public void TheRepeatModeLoadsItsLevelWhenTheLoadingEnds()
        {
            bool loaded = false;
            EventDispatcher.AddListener<FinishLoadingEvent>(() => loaded = true);
            Scene.Build(true);
            TestAutoRun.instance.hasRepeatLevelOrStage = true;
            // The repeat mode and its level are set before the loading ends, and the test expects
            // level id 1 to be loaded.
            TestAutoRun.instance.Set("repeatLevelId", 2);
            RunUntil(() => loaded, 30);
            Assert.Equal(1, GamePlayController.instance.currentLevel.LevelId);
        }

        [Fact]
        public void TheCaptureButtonSavesTheScreenNamedAfterTheCurrentLevel()
        {
            Scene.Build(true);
            Host.Run(0.1f);
            // With level 1 unlocked, the test expects the capture to be saved as Level2.png in the
            // persistent data folder.
            LevelManager.Instance.UnlockLevel(1);
            Assert.True(Host.Tap("CaptureButton"));
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Level2.png")));
        }
    }
}
