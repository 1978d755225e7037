/*
 * Checks the popups on their own after a short scene start. The settings toggles reach the sound
 * player and persist across a restart. The rating popup closes on few stars and runs the review on
 * five stars. The coming-soon popup shows its content only for level 2, and the timed notices
 * disappear. Popups are found by component type across all objects, and button states are read
 * from sprite names.
 */
using System;
using System.IO;
using System.Linq;
using QuariRen.Example;
using QuariRen.Stick;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace QuariRen.Tests
{
    public class PopupTests : GameTest
    {
        /// <summary>
        /// The scene is built and run for half a second, and the first component of the type found
        /// across all objects is returned.
        /// </summary>
        static T Launch<T>() where T : Component
        {
            Scene.Build();
            Host.Run(0.5f);
            return Find<T>();
        }

        /// <summary>
        /// Enumerable.First throws when no object carries the component, which fails the test.
        /// </summary>
        static T Find<T>() where T : Component => Host.AllObjects().Select(g => g.GetComponent<T>()).First(c => c != null);

        static string Sprite(string name) => Host.Find(name).GetComponent<Image>().sprite.name;

        [Fact]
        public void SoundAndMusicTogglesReachTheSoundPlayerAndSurviveARestart()
        {
            Launch<SettingPopup>().Show();
            // Sound starts off, and the two taps turn sound and music on.
            Assert.Equal("button_off", Sprite("SoundButton"));
            Host.Tap("SoundButton");
            Host.Tap("MusicButton");
            Assert.True(SectionSettings.SoundEnable && SoundController.IsSound && SoundController.instance.bgSoundSource.isPlaying);
            Assert.Equal("button_on", Sprite("SoundButton"));

            Restart();
            Launch<SettingPopup>().Show();
            // After the restart, the music setting reloads as on and vibration is still off.
            Assert.Equal("button_on", Sprite("MusicButton"));
            Assert.Equal("button_off", Sprite("VibrateButton"));
            Host.Tap("SoundButton");
            Host.Tap("MusicButton");
            // Tapping both again turns sound and music off and stops the background source.
            Assert.False(SoundController.IsSound || SoundController.instance.bgSoundSource.isPlaying || SectionSettings.MusicEnable);
            Assert.Equal("button_off", Sprite("SoundButton"));
        }

        [Fact]
        public void FiveStarsRunTheReviewAndThankWhileFewerStarsClose()
        {
            RatingPopup rating = Launch<RatingPopup>();
            // Console output is redirected into a StringWriter so that the review-flow log line
            // can be checked. The original writer is kept for restoring later.
            TextWriter console = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            rating.Show();
            // Two stars close the popup within half a second and still mark the game as rated.
            Host.Tap("Star2");
            Host.Run(0.5f);
            Assert.False(rating.gameObject.activeSelf);
            Assert.True(SectionSettings.HasRate);

            rating.Show();
            Assert.DoesNotContain("review flow shown", log.ToString());
            // Five stars log the review flow, hide the rating content and leave the thank-you
            // close button to dismiss the popup.
            Host.Tap("Star5");
            Host.Run(0.5f);
            Console.SetOut(console);
            Assert.Contains("review flow shown", log.ToString());
            Assert.Null(Host.Find("RatingContent"));
            Assert.True(Host.Tap("ThankyouClose"));
            Assert.False(rating.gameObject.activeSelf);
        }

        [Fact]
        public void ComingSoonShowsItsContentOnlyAtTheLastLevel()
        {
            ComingSoonPopup popup = Launch<ComingSoonPopup>();
            // Unlocking only up to level 1 leaves the coming-soon content hidden, and unlocking
            // level 2 shows it.
            LevelManager.Instance.UnlockLevel(1);
            popup.Show();
            Assert.Null(Host.Find("ComingSoonContent"));
            Host.Tap("ComingSoonClose");
            LevelManager.Instance.UnlockLevel(2);
            popup.Show();
            Assert.NotNull(Host.Find("ComingSoonContent"));
        }

        [Fact]
        public void TheNoticesShowForTheirTimeThenGo()
        {
            UIInfoNotice notice = Launch<UIInfoNotice>();
            notice.ShowNotice("Saved!");
            Host.Run(2.9f);
            Text text = notice.GetComponent<Text>();
            // At 2.9 seconds the notice still shows its text, is partly faded and has moved less
            // than 10 units down.
            Assert.True(text.text == "Saved!" && text.color.a < 1 && notice.transform.localPosition.y > -10);
            Host.Run(0.2f);
            // By 3.1 seconds the notice is destroyed, which Unity's overloaded equality reports as
            // null.
            Assert.True(notice == null);

            NoAdsPopup noAds = Find<NoAdsPopup>();
            bool done = false;
            // The popup is activated by hand because Show is called directly here, not through the
            // event.
            noAds.gameObject.SetActive(true);
            noAds.Show(() => done = true);
            Host.Run(1.9f);
            Assert.NotNull(Host.Find("NoAdsText"));
            Host.Run(0.2f);
            // The callback runs, and the text is gone, between 1.9 and 2.1 seconds.
            Assert.True(done && Host.Find("NoAdsText") == null);
        }
    }
}
