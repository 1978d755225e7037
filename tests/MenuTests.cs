/*
 * Drives the built game scene on the host's simulated clock and checks the menu flow. It covers
 * the loading screen handing over to the game screen and the menu sliding back in on the show-menu
 * event. It also covers the settings and level-list popups, the stage progress bar, the skip-intro
 * button, the no-ads notice and the popups opened by a win. Each test builds the scene fresh,
 * advances time with Host.Run or raises GameEvent triggers, and then looks objects up by name.
 */
using System.Linq;
using QuariRen.Example;
using QuariRen.Stick;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace QuariRen.Tests
{
    public class MenuTests : GameTest
    {
        /// <summary>
        /// An object counts as shown when Host.Find returns it for the name, so a null result is
        /// read as hidden.
        /// </summary>
        static bool Shown(string name) => Host.Find(name) != null;

        // The scene after its loading screen: the menu has taken the player to the game screen.
        static void Launch()
        {
            Scene.Build();
            // The extra 1.5 seconds past the loading time gives the hand-over to the game screen
            // time to finish before any test that uses this starts.
            Host.Run(GameManager.instance.GetLoadingTime() + 1.5f);
        }

        [Fact]
        public void AfterTheLoadingTheMenuGoesToTheGameAndComesBackOnShowMenu()
        {
            Scene.Build();
            // One second in, the loading is still running, so the menu and loading overlay are up
            // and the gameplay screen is not.
            Host.Run(1);
            Assert.True(Shown("UIMenu") && Shown("UILoading") && !Shown("UIGamePlay"));
            // The total elapsed time is now 1 + loading time + 0.5, the same 1.5-second margin
            // past the loading that Launch uses.
            Host.Run(GameManager.instance.GetLoadingTime() + 0.5f);
            Assert.True(Shown("UIGamePlay") && Shown("TapToStart"));
            Assert.False(Shown("UIMenu") || Shown("UILoading"));
            Transform content = Host.Find("Menu").transform.Find("UIMenu/ContentBuildStage");
            // The resting height of the stage content is recorded here so that the slide on
            // show-menu can be measured against it.
            float y = content.position.y;

            GameEvent.UIManager.TriggerShowMenu();
            Host.Run(0.2f);
            Assert.Equal("Level 1-1", Host.Find("LevelText").GetComponent<Text>().text);
            // Within 0.2 seconds of show-menu, the content sits 0.5 units lower, compared to three
            // decimal places.
            Assert.Equal(y - 0.5f, content.position.y, 3);
            GameEvent.UIManager.TriggerShowGame();
            Host.Run(0.3f);
            Assert.False(Shown("UIMenu"));
            // Show-game hides the menu and returns the content to its recorded height within 0.3
            // seconds.
            Assert.Equal(y, content.position.y, 3);
        }

        [Fact]
        public void TheSettingButtonOpensSettingsAndTheIdleWinOpensTheLevelList()
        {
            Scene.Build();
            Host.Run(0.5f);
            // The settings button already responds half a second in, while the loading screen is
            // still up.
            Assert.True(Host.Tap("SettingButton"));
            Assert.True(Shown("SettingPopup"));
            // Letting the loading run out does not open the level list by itself; only the
            // explicit event does.
            Host.Run(GameManager.instance.GetLoadingTime() + 1);
            Assert.False(Shown("UILevelsPopup"));
            GameEvent.Popups.TriggerOpenLevelList();
            Assert.True(Shown("UILevelsPopup") && Shown("LevelItem1"));
        }

        [Fact]
        public void TheProgressBarShowsOneItemPerStageAndMarksTheFirst()
        {
            Launch();
            // The assertion below expects three active items, each labelled "2", for these
            // arguments.
            GameEvent.UIManager.TriggerShowProgressBar(3, 2);
            Transform[] items = Host.Find("ProgressBar").transform.Cast<Transform>().ToArray();
            Assert.Equal(3, items.Count(t => t.gameObject.activeSelf && t.GetComponentInChildren<Text>().text == "2"));
            GameEvent.UIManager.TriggerChangeProgressBar(ProgressBarItemType.Pass);
            // A Pass change swaps only the first item's sprite, and the other two keep
            // progress_normal.
            Assert.Equal(new[] { "progress_pass", "progress_normal", "progress_normal" }, items.Select(t => t.GetComponent<Image>().sprite.name));
        }

        [Fact]
        public void TheSkipIntroButtonFollowsItsEventAndHidesWhenTapped()
        {
            Launch();
            int taps = 0;
            // This counter proves that one tap raises the tap-to-start event exactly once.
            GameEvent.UIManager.TapScreenToStartEvent += () => taps++;
            Assert.True(Host.Tap("TapToStart"));
            Assert.Equal(1, taps);
            GameEvent.UIManager.TriggerActiveSkipIntro(true);
            Assert.True(Host.Tap("SkipIntroButton"));
            Assert.False(Shown("SkipIntroButton"));
            // Turning the button on and then off again leaves it hidden, so it follows the latest
            // event rather than the first.
            GameEvent.UIManager.TriggerActiveSkipIntro(true);
            GameEvent.UIManager.TriggerActiveSkipIntro(false);
            Assert.False(Shown("SkipIntroButton"));
        }

        [Fact]
        public void NoAdsShowsTheNoticeInTheMenuOrTheNetworkMessageWhenOffline()
        {
            Scene.Build();
            Host.Run(0.5f);
            // The dispatcher's current handler for the event is fetched and invoked on every call.
            void NoAds() => EventDispatcher.GetEvent<ShowNoAdsPopupEvent>()();
            NoAds();
            Assert.True(Shown("NoAdsText"));
            // The no-ads text is gone once 2.1 seconds have passed.
            Host.Run(2.1f);
            Assert.False(Shown("NoAdsText"));

            // With a bad network, each call spawns its own network-error notice clone, so two
            // calls give two clones, and the menu's no-ads text stays hidden.
            GameManager.instance.NetStatus = NetworkStatus.Bad;
            NoAds();
            NoAds();
            Assert.Equal(2, Host.AllObjects().Count(g => g.name == "UIInfoNotice(Clone)" && g.GetComponent<Text>().text == Strings.NETWORK_ERROR_MESSAGE));
            Assert.False(Shown("NoAdsText"));
            Host.Run(3.5f);
            Assert.False(Shown("UIInfoNotice(Clone)"));
        }

        [Fact]
        public void AWinShowsTheWinPopupTheRatingAtTheRateLevelAndComingSoonAfterTheLast()
        {
            Launch();
            // The first win at level 0 opens the rating popup on top of the win popup. After a
            // star is tapped, a later win at the same level no longer asks for a rating.
            Menu.instance.OpenWinPopup(0, true);
            Assert.True(Shown("WinPopup") && Shown("RatingPopup"));
            Assert.False(Shown("ComingSoonPopup"));
            Assert.True(Host.Tap("Star2"));
            Host.Run(0.5f);

            Menu.instance.OpenWinPopup(0, true);
            Assert.False(Shown("RatingPopup"));
            LevelManager.Instance.UnlockLevel(2);
            // Once level 2 is unlocked, a win there shows the coming-soon content instead of the
            // rating.
            Menu.instance.OpenWinPopup(2, true);
            Assert.True(Shown("WinPopup") && Shown("ComingSoonContent"));
            Assert.False(Shown("RatingPopup"));
        }
    }
}
