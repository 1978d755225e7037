/*
 * Tests for the two popups that list levels, UILevelsPopup with LevelItem entries and LevelPopup
 * with EpisodeLevel entries, and for the menu path that opens the episode list. Launch writes the
 * level count and the unlocked level after the scene is built but before any time runs. Shows
 * turns each item into a string of its children's labels or names, so the asserts compare short
 * strings. Tapping an unlocked level makes it current; tapping a locked one changes nothing.
 */
using System.Linq;
using QuariRen.Example;
using QuariRen.Stick;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace QuariRen.Tests
{
    public class LevelListTests : GameTest
    {
        Transform canvas;

        // Starts on saved progress: levels below unlocked are done, the one at it is in progress.
        void Launch(int unlocked, int levelCount = 3)
        {
            // Writing the config and saved data between Build and the first Run means start-up
            // reads this progress.
            canvas = Scene.Build().transform;
            GameConfigManager.Instance.GameConfig.levelCount = levelCount;
            GameManager.instance.userData.unlocked_level = unlocked;
            Host.Run(0.1f);
        }

        T Show<T>(string name) where T : Popup
        {
            // Transform.Find with a plain name looks only among the canvas's direct children.
            var popup = canvas.Find(name).GetComponent<T>();
            popup.Show();
            Host.Run(0.1f);
            return popup;
        }

        // The state an item shows, with its label.
        static string Shows(string item) =>
            string.Join(" ", Host.Find(item).GetComponentsInChildren<Transform>().Skip(1).Select(t => t.GetComponent<Text>()?.text ?? t.gameObject.name));

        [Fact]
        public void BothListsShowEachLevelLockedInProgressOrDone()
        {
            Launch(1);
            Popup list = Show<UILevelsPopup>("UILevelsPopup");
            Host.Run(0.5f);
            // With one of three levels done, the list scrolls to 0.7, compared to three decimals.
            Assert.Equal(0.7f, Host.Find("LevelsScroll").GetComponent<ScrollRect>().verticalNormalizedPosition, 3);
            Assert.Equal(new[] { "Done Level 1", "InProgress Level 2", "Locked" }, new[] { "LevelItem1", "LevelItem2", "LevelItem3" }.Select(Shows));
            list.Hide();
            Popup episodes = Show<LevelPopup>("LevelPopup");
            Assert.Equal(new[] { "Done 1", "Playing 2", "Lock 3" }, new[] { "EpisodeLevel1", "EpisodeLevel2", "EpisodeLevel3" }.Select(Shows));

            // Opened again after progress, both lists show it.
            episodes.Hide();
            // Level 1 is won and level 2 unlocked while the lists are closed, and reopening them
            // shows the new states.
            LevelManager.Instance.Levels[1].Win();
            LevelManager.Instance.UnlockLevel(2);
            Show<LevelPopup>("LevelPopup");
            Assert.Equal(new[] { "Done 2", "Playing 3" }, new[] { "EpisodeLevel2", "EpisodeLevel3" }.Select(Shows));
            Host.Find("LevelPopup").GetComponent<Popup>().Hide();
            Show<UILevelsPopup>("UILevelsPopup");
            Assert.Equal("InProgress Level 3", Shows("LevelItem3"));
            // Reopening builds no duplicate items: LevelItem3 appears once.
            Assert.Single(canvas.Find("UILevelsPopup").GetComponentsInChildren<UILevelItem>(), i => i.gameObject.name == "LevelItem3");
        }

        [Fact]
        public void TappingAnUnlockedLevelMakesItCurrentAndALockedOneChangesNothing()
        {
            Launch(1);
            Popup list = Show<UILevelsPopup>("UILevelsPopup");
            // LevelItem3 is locked with one level unlocked, so the current level stays 1 and the
            // list stays open.
            Host.Tap("LevelItem3");
            Host.Run(0.2f);
            Assert.Equal(1, GameManager.instance.GetCurrentLevelId());
            Assert.True(list.gameObject.activeSelf);
            // LevelItem1 is done; picking it makes id 0 current and closes the list.
            Host.Tap("LevelItem1");
            Host.Run(0.2f);
            Assert.Equal(0, GameManager.instance.GetCurrentLevelId());
            Assert.False(list.gameObject.activeSelf);
        }

        // After the loading, the menu's level button opens the episode list at the current level's
        // episode; episodes hold ten levels and the last keeps the rest. A pick plays the level.
        [Fact]
        public void TheMenusLevelButtonOpensTheEpisodeListWhereAnUnlockedLevelLoads()
        {
            // There are 25 levels with 21 unlocked. Id 21, shown as 22, falls in the third episode
            // of ten, which holds levels 21 to 25.
            Launch(21, 25);
            Host.Run(GameManager.instance.GetLoadingTime() + 1.5f);
            // LevelButton can't be tapped straight after loading; going home first brings it up.
            Assert.False(Host.Tap("LevelButton"));
            Assert.True(Host.Tap("HomeButton"));
            Host.Run(0.5f);
            Assert.True(Host.Tap("LevelButton"));
            Assert.Equal("Episode 3", Host.Find("EpisodeTitle").GetComponent<Text>().text);
            Assert.Equal(new[] { "Playing 22", "Lock 25" }, new[] { "EpisodeLevel22", "EpisodeLevel25" }.Select(Shows));
            // Level 20 belongs to episode 2, so it is absent here, yet all 25 items exist,
            // inactive ones included.
            Assert.Null(Host.Find("EpisodeLevel20"));
            Assert.Equal(25, canvas.GetComponentsInChildren<ItemLevel>(true).Length);
            // Tapping the locked level 25 leaves the current id at 21.
            Host.Tap("EpisodeLevel25");
            Assert.Equal(21, GameManager.instance.GetCurrentLevelId());
            // Next from the last episode stays on episode 3.
            Host.Tap("EpisodeNext");
            Assert.Equal("Episode 3", Host.Find("EpisodeTitle").GetComponent<Text>().text);
            Host.Tap("EpisodePrevious");
            Assert.Equal("Episode 2", Host.Find("EpisodeTitle").GetComponent<Text>().text);
            Assert.Equal("Done 20", Shows("EpisodeLevel20"));
            Assert.Null(Host.Find("EpisodeLevel22"));
            Host.Tap("EpisodePrevious");
            // Picking level 1 in episode 1 closes the list and the menu and starts play on level
            // id 0.
            Host.Tap("EpisodeLevel1");
            Host.Run(0.5f);
            Assert.True(Host.Find("LevelPopup") == null && Host.Find("UIMenu") == null && Host.Find("UIGamePlay") != null);
            Assert.Equal(0, GamePlayController.instance.currentLevel.LevelId);
        }
    }
}
