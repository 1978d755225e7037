/*
 * Launch tests that build the scene and run it briefly: the saved app-open count, level unlocking
 * across a restart, and the loading bar's finish event. Restart keeps the saved data folder, so
 * these tests check what a second launch reads back.
 */
using QuariRen.Example;
using QuariRen.Stick;
using UnityEngine;
using Xunit;

namespace QuariRen.Tests
{
    public class LaunchTests : GameTest
    {
        [Fact]
        public void EachLaunchCountsAnAppOpenInTheSavedUserData()
        {
            Scene.Build();
            Host.Run(0.1f);
            // The first launch saves a count of 1 and counts as the first open; the relaunch
            // raises it to 2.
            Assert.Equal(1, GameManager.instance.GetAppOpenCount());
            Assert.True(GameManager.instance.IsFirstOpen());
            Restart();
            Scene.Build();
            Host.Run(0.1f);
            Assert.Equal(2, GameManager.instance.GetAppOpenCount());
            Assert.False(GameManager.instance.IsFirstOpen());
        }

        [Fact]
        public void UnlockingALevelMakesItCurrentAndSurvivesARestart()
        {
            Scene.Build();
            Host.Run(0.1f);
            LevelManager levels = LevelManager.Instance;
            Assert.Equal(0, levels.CurrentLevel.id);
            Assert.Equal(3, levels.Levels.Count);
            levels.UnlockLevel(1);
            Assert.Equal(1, GameManager.instance.GetCurrentLevelId());
            // With three levels, ids 0 to 2, unlocking id 3 leaves the current level at 1.
            levels.UnlockLevel(3);
            Assert.Equal(1, GameManager.instance.GetCurrentLevelId());

            Restart();
            Scene.Build();
            Host.Run(0.1f);
            Level first = LevelManager.Instance.Levels[0], second = LevelManager.Instance.Levels[1], third = LevelManager.Instance.Levels[2];
            Assert.Equal(1, LevelManager.Instance.CurrentLevel.id);
            // After the relaunch, level 0 is passed, level 1 is unlocked and in progress, and
            // level 2 is still locked.
            Assert.True(first.passed && second.unlocked && second.inProgress && !second.passed && !third.unlocked);
        }

        [Fact]
        public void TheLoadingBarRaisesFinishLoadingOnceWhenFull()
        {
            int finished = 0;
            EventDispatcher.AddListener<FinishLoadingEvent>(() => finished++);
            GameObject canvas = Scene.Build();
            Host.Run(1);
            // One second is short of the loading time. Running the full loading time again fills
            // the slider and raises the event once, and later frames don't raise it again.
            Assert.Equal(0, finished);
            Host.Run(GameManager.instance.GetLoadingTime());
            Assert.Equal(1, finished);
            Assert.Equal(1f, canvas.GetComponentInChildren<UnityEngine.UI.Slider>(true).value);
            Host.Run(1);
            Assert.Equal(1, finished);
        }
    }
}
