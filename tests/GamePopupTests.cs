/*
 * Popup tests on the game screen with the first level loaded: the item chooser, the win popup and
 * the fail popup. Each test shows a popup, advances time with Host.Run and taps buttons by name,
 * then checks the current level, analytics, events and the two characters' Spine animations. The
 * win popup's buttons and the fail popup's watch-video button appear only after a delay, so tests
 * run about 2.6 seconds before finding or tapping them. Host.Find returns null until then. A
 * Restart inside a test keeps the saved data, which is how saved progress is checked.
 */
using System.Collections.Generic;
using System.Linq;
using Firebase.Analytics;
using QuariRen.Ads;
using QuariRen.Example;
using QuariRen.Stick;
using Spine;
using Spine.Unity;
using UnityEngine;
using Xunit;

namespace QuariRen.Tests
{
    public class GamePopupTests : GameTest
    {
        /// <summary>
        /// The level's two Spine characters, filled by Launch and read by the win tests.
        /// </summary>
        List<SkeletonAnimation> characters;

        // The scene's game screen with the first level loaded, at its first stage.
        T Launch<T>() where T : Component
        {
            GameObject canvas = Scene.Build();
            Host.Run(0.5f);
            // Marks level 0's story intro as watched before the game screen is shown.
            GameManager.instance.SetWatchedStoryIntroOfLevel(0);
            GameEvent.UIManager.TriggerShowGame();
            Host.Run(0.3f);
            // These are the two characters whose animation tracks the win tests read.
            characters = GamePlayController.instance.currentLevel.GetComponentInChildren<JoyCharacterController>().lstAnimation;
            // Passing true includes inactive objects, so a popup is found while it is still
            // hidden.
            return canvas.GetComponentInChildren<T>(true);
        }

        /// <summary>
        /// A Transform enumerates its direct children, and Single throws unless exactly one child's
        /// name ends with the suffix.
        /// </summary>
        static GameObject Part(ItemChooseButton item, string suffix) => item.transform.Cast<Transform>().Single(t => t.gameObject.name.EndsWith(suffix)).gameObject;

        /// <summary>
        /// An item counts as selected while its Highlight child is active.
        /// </summary>
        static bool Lit(ItemChooseButton item) => Part(item, "Highlight").activeSelf;

        [Fact]
        public void TheChoosePopupNumbersItsOwnItemButtonsFromZeroAndUnselectsTheOthers()
        {
            var popup = Launch<ChooseStagePopup>();
            popup.Show();
            // Init feeds count items to the popup, with only item 1 rewarded, and returns the
            // buttons present 0.1 s later.
            ItemChooseButton[] Init(int count)
            {
                popup.OnInitListItemButton(Enumerable.Range(0, count).Select(i => new ChooseItem { spriteItem = Sprite.Create("item" + i), isRewarded = i == 1 }).ToList());
                Host.Run(0.1f);
                return popup.GetComponentsInChildren<ItemChooseButton>();
            }
            ItemChooseButton[] items = Init(4);
            Assert.Equal(new[] { 0, 1, 2, 3 }, items.Select(b => b.ID));
            // After a second init with three items, the IDs restart at 0 and no button from the
            // four-item list remains.
            items = Init(3);
            Assert.Equal(new[] { 0, 1, 2 }, items.Select(b => b.ID));
            Assert.Equal(new[] { "item0", "item1", "item2" }, items.Select(b => Part(b, "ButtonImage").GetComponent<UnityEngine.UI.Image>().sprite.name));
            // Only the rewarded item gets an AdIcon child.
            Assert.Equal(new[] { false, true, false }, items.Select(b => b.transform.Cast<Transform>().Any(t => t.name.EndsWith("AdIcon"))));

            Assert.True(Host.Tap(items[2].gameObject));
            Assert.Equal(new[] { false, false, true }, items.Select(Lit));
            // After ResetAllItems, the chosen event for item 0 leaves item 0 alone lit.
            popup.ResetAllItems();
            GameEvent.Gameplay.TriggerItemChosen(0);
            Assert.Equal(new[] { true, false, false }, items.Select(Lit));
            popup.ResetAllItems();
            // Once the popup is hidden, the same event after a reset leaves every item lit.
            popup.Hide();
            GameEvent.Gameplay.TriggerItemChosen(0);
            Assert.All(items, b => Assert.True(Lit(b)));
        }

        [Fact]
        public void NextAfterTheInterstitialAdvancesToTheNextLevelAndSavesIt()
        {
            var win = Launch<WinPopup>();
            int ads = 0;
            EventDispatcher.AddListener<FullscreenAdsShownEvent>(() => ads++);
            win.SetLevelData(0, true);
            win.Show();
            Host.Run(0.1f);
            // Character 0 plays either jumping celebration; character 1 sits on track 0 and blinks
            // on track 1.
            Assert.Contains(characters[0].state.GetCurrent(0).Animation.Name, new[] { AnimationKeys.CELEBRATE_JUMPING_1, AnimationKeys.CELEBRATE_JUMPING_2 });
            Assert.Equal(AnimationKeys.SIT_CELEBRATE, characters[1].state.GetCurrent(0).Animation.Name);
            Assert.Equal(AnimationKeys.HELLO_BLINK, characters[1].state.GetCurrent(1).Animation.Name);
            // The next button is still hidden 0.1 s in; after 2.6 s more it can be tapped.
            Assert.Null(Host.Find("WinNextButton"));
            Host.Run(2.6f);
            Assert.True(Host.Tap("WinNextButton"));
            // Tapping Next shows one interstitial, closes the popup and moves to level 1.
            Assert.Equal(1, ads);
            Assert.False(win.gameObject.activeSelf);
            Assert.Equal(1, LevelManager.Instance.CurrentLevel.id);
            Assert.Contains("finish_level_0_success", FirebaseAnalytics.Logged);
            // After a relaunch on the same saved data, level 1 is still current.
            Restart();
            Scene.Build();
            Host.Run(0.1f);
            Assert.Equal(1, LevelManager.Instance.CurrentLevel.id);
        }

        [Fact]
        public void RestartReplaysTheLevelAndAnIdleWinOpensTheLevelList()
        {
            var win = Launch<WinPopup>();
            int levelList = 0;
            GameEvent.Popups.OpenLevelListEvent += () => levelList++;
            win.SetLevelData(0, false);
            win.Show();
            // Left idle for 30 s after the 2.7 s celebration, the win popup opens the level list
            // once.
            Host.Run(2.7f + 30f);
            Assert.Equal(1, levelList);
            Assert.True(Host.Tap("WinRestartButton"));
            Assert.False(win.gameObject.activeSelf);
            Assert.Equal(0, LevelManager.Instance.CurrentLevel.id);
            win.Show();
            Assert.Null(Host.Find("WinRestartButton")); // the buttons wait for the celebration again
        }

        [Fact]
        public void TheLastLevelThanksThePlayerAndHasNoNext()
        {
            var win = Launch<WinPopup>();
            // Level 2 is the last of the three levels; it is unlocked so it can be current.
            LevelManager.Instance.UnlockLevel(2);
            win.SetLevelData(2, true);
            win.Show();
            Host.Run(3f);
            Assert.Equal(Strings.THANK_YOU_TEXT, Host.Find("WinThankYouText").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Null(Host.Find("WinNextButton"));
            // On the last level the next handler changes nothing: the popup stays open and level 2
            // stays current.
            win.OnNextLevelButtonClick();
            Assert.True(win.gameObject.activeSelf);
            Assert.Equal(2, LevelManager.Instance.CurrentLevel.id);
        }

        [Fact]
        public void WatchingTheRewardedAdContinuesTheStageWhileContinueIsAllowed()
        {
            var fail = Launch<FailPopup>();
            var continued = new List<bool>();
            GameEvent.Gameplay.PlayerContinueEvent += continued.Add;
            // With 30 fails on the level, neither button shows even after the delay; at 29 both
            // show, so the limit is reached at 30.
            GameManager.instance.userData.fail_count_on_current_level = 30;
            fail.Show();
            Host.Run(2.6f);
            Assert.Null(Host.Find("FailContinueButton"));
            Assert.Null(Host.Find("FailWatchVideoButton"));

            GameManager.instance.userData.fail_count_on_current_level = 29;
            fail.Show();
            // The continue button shows at once; the watch-video button waits for the delay.
            Assert.NotNull(Host.Find("FailContinueButton"));
            Host.Run(2.6f);
            Assert.True(Host.Tap("FailWatchVideoButton"));
            // The reward continues the stage once, with true, and closes the popup.
            Assert.Equal(new[] { true }, continued);
            Assert.False(fail.gameObject.activeSelf);

            // When shown again, the popup ignores a reward it did not request, so continued still
            // holds one entry.
            fail.Show();
            Host.Run(0.1f);
            Assert.True(AdManagerFactory.GetAdManager().ShowAdsToContinue()); // a reward the button did not ask for
            Assert.Single(continued);
        }

        [Fact]
        public void WithoutARewardedAdTheNoAdsNoticeShowsAndTheOfferComesBack()
        {
            // Every ad load fails, so no rewarded ad is ever ready.
            MaxSdk.FailLoads = true;
            var fail = Launch<FailPopup>();
            fail.Show();
            Host.Run(2.6f);
            Assert.True(Host.Tap("FailWatchVideoButton"));
            // The no-ads notice replaces the offer for about two seconds, then the watch button
            // returns after the usual delay.
            Assert.NotNull(Host.Find("FailNoAdsText"));
            Host.Run(2.1f);
            Assert.Null(Host.Find("FailNoAdsText"));
            Assert.Null(Host.Find("FailWatchVideoButton"));
            Host.Run(2.6f);
            Assert.NotNull(Host.Find("FailWatchVideoButton"));
        }

        [Fact]
        public void NoRestartsTheLevelAfterTheInterstitialOrAtOnceWithoutOne()
        {
            var fail = Launch<FailPopup>();
            bool openDuringAd = false;
            // Records whether the popup was still open while the interstitial showed.
            EventDispatcher.AddListener<FullscreenAdsShownEvent>(() => openDuringAd = fail.gameObject.activeSelf);
            fail.Show();
            Assert.True(Host.Tap("FailNoButton"));
            Assert.True(openDuringAd);
            Assert.False(fail.gameObject.activeSelf);

            fail.Show(); // the next interstitial is not loaded yet
            // Without a loaded interstitial, No closes the popup at once.
            Assert.True(Host.Tap("FailNoButton"));
            Assert.False(fail.gameObject.activeSelf);
        }
    }
}
