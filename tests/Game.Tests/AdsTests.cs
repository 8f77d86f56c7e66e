// Ads, the leaderboard and the ad sample scenes, and the rules they rest on.
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class AdsTests
    {
        /// <summary>
        /// Leaderboard id that the screen shows before the reported level, as in "leaderboard:
        /// YOUR_LEADERBOARD_ID 2"; the cloud-level test also writes it into leaderboard.txt with a
        /// level after it.
        /// </summary>
        const string Board = "YOUR_LEADERBOARD_ID";

        /// <summary>Plays the level out with supershots bought by videos; returns the final screen.</summary>
        static string ClearLevel(Runner r)
        {
            // A short hold leaves the menu and starts play. Each round clicks SuperShotButton
            // twice: in ConsentVideoForAnExtraSupershot the first click shows the rewarded video
            // and the second fires the supershot it earned. The round then waits 0.6 s for the
            // shot to land. After 60 rounds without "completed", the last screen is returned and
            // the caller's assertion fails instead of the loop running on.
            string screen = r.Run("hold 0.02");
            for (int i = 0; i < 60 && !screen.Contains("completed"); i++)
            {
                r.Run("click SuperShotButton");
                r.Run("click SuperShotButton");
                screen = r.Run("wait 0.6");
            }
            return screen;
        }

        /// <summary>
        /// Keeps only the "ad shown" lines, joined by commas, so an assertion can demand exactly
        /// one ad ("ad shown: interstitial") or none (the empty string).
        /// </summary>
        static string Shown(string screen) => string.Join(",", screen.Split('\n').Where(l => l.StartsWith("ad shown")));

        /// <summary>
        /// Writes InputManager's private currentState by reflection, which puts the game in a state
        /// without playing up to it; the next command runs in that state.
        /// </summary>
        static void SetState(GameState state) => EngineHost.SetField(InputManager.Instance, "currentState", state);

        [Fact]
        public void ConsentVideoForAnExtraSupershot()
        {
            var r = Play.Start();
            // Consent is asked at the first start and is still asked after the Privacy button is
            // clicked.
            Assert.Contains("consent asked", r.Screen());
            Assert.Contains("consent asked", r.Run("click Privacy"));
            r.Run("wait 3");
            // Three seconds reach the menu, and a 0.02 s hold starts play with the supershot
            // button on screen.
            Assert.Contains("buttons: SuperShotButton", r.Run("hold 0.02"));
            Assert.Contains("ad shown: rewarded video", r.Run("click SuperShotButton"));
            r.Run("click SuperShotButton");
            Assert.Contains("TowerCount: 35", r.Run("wait 0.6"));
            // A video closed before its end gives nothing: the next click shows another video, but
            // no supershot icon appears.
            r.Run("skip-ad");
            Assert.Contains("ad shown: rewarded video", r.Run("click SuperShotButton"));
            Assert.DoesNotContain("SupershotIcon(Clone)", r.Run("find SupershotIcon"));
            // The consent answer is saved, so a start on the same data does not ask again.
            Assert.DoesNotContain("consent asked", Play.Start(keepData: true).Screen());
        }

        [Fact]
        public void LeaderboardGetsTheNewLevel()
        {
            var r = Play.Start();
            r.Run("wait 3");
            // After level 1 is completed the menu shows level 2, and level 2 is what the
            // leaderboard receives.
            Assert.Contains("FinalText: Level 1 completed", ClearLevel(r));
            Assert.Contains("LevelText: LEVEL 2", r.Run("click Menu"));
            Assert.Contains("leaderboard: " + Board + " 2", r.Run("click Leaderboard"));
        }

        [Fact]
        public void SampleMenuAsksConsentAndOpensEachScene()
        {
            var r = Play.Start("AdinCubeExample");
            // The sample scene asks consent as well, and a toast reports the acceptance within 0.1
            // s.
            Assert.Contains("consent asked", r.Screen());
            Assert.Contains("AdinCube toast: OnAccepted", r.Run("wait 0.1"));
            Assert.Contains("gui: Interstitial", r.Run("click Interstitial"));
            // Escape goes back to the ad-type list, so each scene opens from the same menu.
            r.Run("key Escape");
            Assert.Contains("gui: Banner", r.Run("click Banner"));
            r.Run("key Escape");
            Assert.Contains("gui: Rewarded video", r.Run("click Rewarded video"));
        }

        [Fact]
        public void InterstitialShowsAndLogsItsEvents()
        {
            var r = Play.Start("AdinCubeExample");
            r.Run("click Interstitial");
            var screen = r.Run("click Show");
            // The order is checked exactly: the ad shows, then each callback writes a log line
            // followed by a toast, first for shown and then for hidden.
            Assert.Contains("ad shown: interstitial\nAdinCube log: OnAdShown\nAdinCube toast: OnAdShown\nAdinCube log: OnAdHidden\nAdinCube toast: OnAdHidden", screen);
            Assert.Contains("gui: Select your ad type", r.Run("key Escape"));
        }

        [Fact]
        public void BannerShowsAndBackRisesAboveIt()
        {
            var r = Play.Start("AdinCubeExample");
            // The stub GUI records each button's top. Back starts at 1840 and, once the banner
            // shows, moves up 150 to 1690 so it sits above the banner.
            Assert.Contains("gui button: Back at y 1840", r.Run("click Banner"));
            var screen = r.Run("wait 0.1");
            Assert.Contains("gui: Banner displayed.", screen);
            Assert.Contains("ad shown: banner", screen);
            Assert.Contains("gui button: Back at y 1690", screen);
            screen = r.Run("click Back");
            Assert.Contains("banner hidden", screen);
            Assert.Contains("gui: Select your ad type", screen);
            // Leaving with Escape instead of Back must hide the banner too.
            r.Run("click Banner");
            r.Run("wait 0.1");
            Assert.Contains("banner hidden", r.Run("key Escape"));
        }

        [Fact]
        public void RewardedFetchEnablesShowOnce()
        {
            var r = Play.Start("AdinCubeExample");
            // Show is off until a fetch has loaded a video, and it turns off again once that video
            // has played.
            Assert.Contains("gui button: Show (off)", r.Run("click Rewarded video"));
            Assert.Contains("gui button: Show at", r.Run("click Fetch"));
            var screen = r.Run("click Show");
            Assert.Contains("ad shown: rewarded video\nAdinCube log: OnAdShown", screen);
            Assert.Contains("AdinCube log: OnAdCompleted", screen);
            Assert.Contains("gui button: Show (off)", screen);
        }

        [Fact]
        public void InterstitialsWaitOutTheInterval()
        {
            // Each step forces the final screen and then continues (C) or restarts (R). The first
            // interstitial shows. Eight seconds later another one is too soon and is skipped.
            // Sixteen seconds after the first, one shows again.
            var r = Play.Start();
            r.Run("wait 3");
            SetState(GameState.FINAL_SCREEN);
            Assert.Equal("ad shown: interstitial", Shown(r.Run("key C")));
            r.Run("wait 8");
            SetState(GameState.FINAL_SCREEN);
            Assert.Equal("", Shown(r.Run("key R")));
            r.Run("wait 8");
            SetState(GameState.FINAL_SCREEN);
            Assert.Equal("ad shown: interstitial", Shown(r.Run("key R")));
        }

        [Fact]
        public void AFailedFetchIsRetriedOnlyWhileOnline()
        {
            var r = Play.Start();
            int errors = 0;
            // Subscribes to a static event and counts every failed rewarded fetch.
            AdinCubeRewardedEventManager.OnFetchError += _ => errors++;
            r.Run("offline");
            r.Run("wait 1");
            // Offline, the fetch fails once in that second and is not retried.
            Assert.Equal(1, errors);
            // With the app key cleared, fetches keep failing online, and these failures are
            // retried, more than 30 times in one second.
            AdinCube.SetAndroidAppKey(null);
            r.Run("online");
            r.Run("wait 1");
            Assert.True(errors > 30);
            // Once the key is back, the next retry loads a video within 0.1 s.
            AdinCube.SetAndroidAppKey("key");
            Assert.Contains("On rewarded video loaded callback received", r.Run("wait 0.1"));
        }

        [Fact]
        public void AVideoResultIsGivenOnceAndAClosedVideoIsSkipped()
        {
            var r = Play.Start();
            r.Run("wait 3");
            r.Run("hold 0.02");
            r.Run("click SuperShotButton");
            // One video gives exactly one supershot icon, never two.
            Assert.Single(r.Run("find SupershotIcon").Split('\n'), l => l.StartsWith("SupershotIcon"));
            r.Run("click SuperShotButton");
            r.Run("wait 0.6");
            // After the first supershot is spent the game goes offline, so once the video is
            // skipped no new one can load: neither the button nor an icon may remain.
            r.Run("offline");
            r.Run("skip-ad");
            r.Run("click SuperShotButton");
            var screen = r.Run("wait 0.1");
            Assert.DoesNotContain("SuperShotButton", screen);
            Assert.DoesNotContain("SupershotIcon(Clone)", r.Run("find SupershotIcon"));
        }

        [Fact]
        public void ALoadOutsideGameplayIsHeldUntilPlayResumes()
        {
            var r = Play.Start();
            // Offline from the start, so no video loads before play begins.
            r.Run("offline");
            r.Run("wait 3");
            r.Run("hold 0.02");
            // Outside gameplay, a video that loads on going online must not bring up the button.
            SetState(GameState.TRANSITION);
            r.Run("online");
            Assert.DoesNotContain("SuperShotButton", r.Run("wait 0.1"));
            // Back in gameplay, the held load shows the button within 0.05 s.
            SetState(GameState.GAMEPLAY);
            Assert.Contains("buttons: SuperShotButton", r.Run("wait 0.05"));
        }

        [Fact]
        public void TheCloudLevelRaisesTheSavedOneAndOnlyAHigherLevelIsReported()
        {
            Play.Fresh();
            Directory.CreateDirectory(Play.DataPath);
            // A saved cloud entry of level 3 for this board, written before the start so the game
            // reads it.
            File.WriteAllText(Path.Combine(Play.DataPath, "leaderboard.txt"), Board + " 3\n");
            var r = Play.Start(keepData: true);
            r.Run("wait 3");
            Assert.Contains("FinalText: Level 1 completed", ClearLevel(r));
            // The file is removed so the next leaderboard screen shows only what this run reports.
            // Level 1 raised the saved level to the cloud's 3, and 3 is not reported because it is
            // not higher.
            File.Delete(Path.Combine(Play.DataPath, "leaderboard.txt"));
            Assert.Contains("LevelText: LEVEL 3", r.Run("click Menu"));
            Assert.Contains("leaderboard: empty", r.Run("click Leaderboard"));
            r.Run("wait 4");
            Assert.Contains("FinalText: Level 3 completed", ClearLevel(r));
            Assert.Contains("LevelText: LEVEL 4", r.Run("click Menu"));
            // Level 4 is above the cloud's 3, so this time it is reported.
            Assert.Contains("leaderboard: " + Board + " 4", r.Run("click Leaderboard"));
        }
    }
}
