/*
 * Plays the game scene through real choices on the host's simulated clock. It checks winning by
 * passing items and losing with a fail item followed by a continue. It also checks going home and
 * back in the middle of a choice, rewarded items gated on an ad, skipping the intro, and the
 * timing of interstitial ads. Tests pick items by tapping objects named Item plus an index, and
 * they wait for popups with RunUntil, which steps frame by frame.
 */
using System;
using QuariRen.Ads;
using QuariRen.Example;
using QuariRen.Stick;
using UnityEngine;
using Xunit;

namespace QuariRen.Tests
{
    public class PlayTests : GameTest
    {
        static bool Shown(string name) => Host.Find(name) != null;

        /// <summary>
        /// This steps one frame at a time until the condition holds or the given seconds of
        /// simulated time have passed (20 by default), and then asserts the condition.
        /// </summary>
        static void RunUntil(Func<bool> done, float seconds = 20)
        {
            // The condition is checked before every step, so one that already holds costs no
            // frames.
            for (float t = 0; t < seconds && !done(); t += Host.FrameTime)
                Host.Step();
            Assert.True(done());
        }

        // The scene, played past the loading screen and the story intro to the first choice.
        static void PlayToTheFirstChoice()
        {
            Scene.Build();
            RunUntil(() => Shown("ChooseStagePopup"));
        }

        static void Pick(int item)
        {
            // Each pick taps the named item and then runs 0.1 seconds so that its effects can
            // start.
            Assert.True(Host.Tap("Item" + item));
            Host.Run(0.1f);
        }

        [Fact]
        public void PickingThePassItemsWinsTheLevelAndSavesTheNext()
        {
            PlayToTheFirstChoice();
            // Item 0 acts as the passing pick here: it closes the choice and leads to stage 1, and
            // a second pass wins level 0.
            Pick(0);
            Assert.False(Shown("ChooseStagePopup"));
            RunUntil(() => Shown("ChooseStagePopup"));
            Assert.Equal(1, GamePlayController.instance.currentLevel.currentStage);
            Pick(0);
            RunUntil(() => Shown("WinPopup"));
            Assert.True(LevelManager.Instance.Levels[0].passed);

            // After the restart, the saved progress makes level 1 the current level and marks it
            // in progress.
            Restart();
            Scene.Build();
            Host.Run(0.1f);
            Assert.Equal(1, GameManager.instance.GetCurrentLevelId());
            Assert.True(LevelManager.Instance.Levels[1].inProgress);
        }

        [Fact]
        public void AFailItemLosesTheLevelAndTheContinueReplaysTheStage()
        {
            int lost = 0;
            // The listener is added before the scene is built, so the count covers the whole run.
            EventDispatcher.AddListener<TestLevelLoseEvent>(() => lost++);
            PlayToTheFirstChoice();
            Pick(1);
            RunUntil(() => Shown("FailPopup"));
            Assert.Equal(1, lost);
            Assert.Equal(1, GameManager.instance.userData.fail_count_on_current_level);
            // The fail count is saved as well as held in memory, because loading the user data
            // file back also reads 1.
            Assert.Equal(1, UserData.Load(UserData.path).fail_count_on_current_level);

            // A continue replays stage 0 rather than moving on, and a pass then advances to stage
            // 1.
            GameEvent.Gameplay.TriggerPlayerContinue(true);
            RunUntil(() => Shown("ChooseStagePopup"));
            Assert.Equal(0, GamePlayController.instance.currentLevel.currentStage);
            Pick(0);
            RunUntil(() => GamePlayController.instance.currentLevel.currentStage == 1);
        }

        // The menu puts an open choice away with the game; the removed level's stage closes it,
        // so only the new level's choice takes the pick.
        [Fact]
        public void HomeAndPlayDuringAChoiceLeaveOnlyTheNewLevelsChoice()
        {
            PlayToTheFirstChoice();
            Assert.True(Host.Tap("HomeButton"));
            Host.Run(1);
            Assert.False(Shown("ChooseStagePopup"));
            Assert.True(Host.Tap("PlayButton"));
            Host.Run(1);
            // The new level's choice is not up one second after Play, so the test waits for it.
            Assert.False(Shown("ChooseStagePopup"));
            RunUntil(() => Shown("ChooseStagePopup"));
            int passes = 0;
            // Exactly one pass clip must start for the single pick.
            EventDispatcher.AddListener<TestClipStartEvent>((id, type) => passes += type == ClipType.Pass ? 1 : 0);
            Pick(0);
            Assert.Equal(1, passes);
            RunUntil(() => GamePlayController.instance.currentLevel.currentStage == 1);
        }

        [Fact]
        public void ARewardedItemPlaysOnlyAfterItsAdAndWithoutOneTheNoAdsNoticeShows()
        {
            PlayToTheFirstChoice();
            Pick(0);
            RunUntil(() => GamePlayController.instance.currentLevel.currentStage == 1 && Shown("ChooseStagePopup"));
            // With loads failing and the loaded ad used up, picking the rewarded item 2 keeps the
            // choice open and shows the no-ads popup.
            MaxSdk.FailLoads = true;
            AdManagerFactory.GetAdManager().ShowAdsToContinue(); // uses up the loaded ad
            Pick(2);
            Assert.True(Shown("ChooseStagePopup") && Shown("NoAdsPopup"));

            MaxSdk.FailLoads = false;
            // With loads working again, the next pick shows one fullscreen ad, closes the choice
            // and plays on to the win.
            AdManagerFactory.GetAdManager().LoadRewardedVideoAd();
            Host.Run(0.1f);
            int shown = 0;
            EventDispatcher.AddListener<FullscreenAdsShownEvent>(() => shown++);
            Pick(2);
            Assert.Equal(1, shown);
            Assert.False(Shown("ChooseStagePopup"));
            RunUntil(() => Shown("WinPopup"));
        }

        [Fact]
        public void SkippingTheIntroStartsTheLevelAndAWatchedIntroIsNotPlayedAgain()
        {
            Scene.Build();
            RunUntil(() => Shown("SkipIntroButton"));
            Assert.True(Host.Tap("SkipIntroButton"));
            Assert.False(Shown("SkipIntroButton"));
            // Once the intro is skipped, the choice must appear within two seconds.
            RunUntil(() => Shown("ChooseStagePopup"), 2);

            // On a restart of the same level, the intro is already watched, so no skip button
            // appears.
            GamePlayController.instance.RestartCurrentLevel();
            Host.Run(0.5f);
            Assert.False(Shown("SkipIntroButton"));
            RunUntil(() => Shown("ChooseStagePopup"), 2);
        }

        [Fact]
        public void InterstitialsWaitTheStartTimeThenTheStepTime()
        {
            // The start gap is set to 30 seconds and the step gap to 10 seconds.
            // lastTimeShowInters is moved back to simulate elapsed time.
            Firebase.RemoteConfig.FirebaseRemoteConfig.ServerValues["star_and_time_start_inters"] = 30;
            Firebase.RemoteConfig.FirebaseRemoteConfig.ServerValues["star_and_time_step_inters"] = 10;
            Scene.Build();
            Host.Run(1);
            GamePlayController play = GamePlayController.instance;
            GameManager.instance.lastTimeShowInters -= 29;
            // A shift of 29 seconds is still one short of the 30-second start gap, and 30 seconds
            // makes the ad eligible.
            Assert.False(play.IsIntersAdsEligible(Navigation.NextLevel));
            GameManager.instance.lastTimeShowInters -= 1;
            Assert.True(play.IsIntersAdsEligible(Navigation.NextLevel));
            // The NoWhere navigation is not eligible even once the gap has passed.
            Assert.False(play.IsIntersAdsEligible(Navigation.NoWhere));
            play.ShowInterstitialAd();
            Host.Run(0.1f);
            // After an ad is shown, the next gap is the 10-second step: 9 seconds is too early and
            // 10 seconds is eligible.
            GameManager.instance.lastTimeShowInters -= 9;
            Assert.False(play.IsIntersAdsEligible(Navigation.NextLevel));
            GameManager.instance.lastTimeShowInters -= 1;
            Assert.True(play.IsIntersAdsEligible(Navigation.NextLevel));
        }
    }
}
