// The menus, played through the example's Runner, and their rules.
using System;
using System.Linq;
using System.Threading;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MenuTests
    {
        /// <summary>Runs the commands; returns the screen after the last.</summary>
        static string Run(Runner runner, params string[] commands) => commands.Select(runner.Run).ToList().Last();

        /// <summary>
        /// The last "buttons: " line wins, so a screen holding several passes gives the latest
        /// buttons.
        /// </summary>
        static string Buttons(string screen) => screen.Split('\n').Last(l => l.StartsWith("buttons: "));

        /// <summary>
        /// Only objects active in the hierarchy count, so a hidden pop-up or title reads as not
        /// shown.
        /// </summary>
        static bool Shown(string name) => EngineHost.Objects.Any(o => o.activeInHierarchy && o.name == name);

        /// <summary>
        /// First throws when no object has that name, which fails the test at once.
        /// </summary>
        static Color LabelColor(string name) => EngineHost.Objects.First(o => o.name == name).GetComponent<Text>().color;

        /// <summary>
        /// Colour of the label of the chosen quality toggle; the other labels are expected to have
        /// any other colour.
        /// </summary>
        static readonly Color ToggleOn = new Color32(0, 0, 0, 175);

        /// <summary>Starts on a fresh data folder with the rubies given, waiting in the menu.</summary>
        static Runner AtMenu(int rubies = 0)
        {
            var runner = Play.Start();
            // Rubies are set after the start has loaded the saves, so the saved value does not
            // overwrite them.
            if (rubies > 0) RubyCounter.Instance.Count = rubies;
            runner.Run("wait 3");
            return runner;
        }

        /// <summary>Plays into the walls until the run is lost (offline from the start: no second-chance video).</summary>
        static void Lose(Runner runner)
        {
            // At most eight 2-second holds, stopping as soon as TRY AGAIN! shows; the final wait
            // confirms the loss.
            for (int i = 0; i < 8 && !runner.Screen().Contains("TRY AGAIN!"); i++) runner.Run("hold 2");
            Assert.Contains("TRY AGAIN!", runner.Run("wait 1"));
        }

        [Fact]
        public void StoreChoosesBuysAndShowsGoals()
        {
            var runner = AtMenu(rubies: 120);
            // With 120 rubies, Slot2 costs 100 and buying it leaves 20.
            Assert.Contains("Price: 100", Run(runner, "click Store", "click Slot2"));
            var bought = runner.Run("click Buy");
            Assert.Contains("Rubies: 20", bought);
            Assert.True(Shown("PlayerBlue(Clone)") && !Shown("PlayerRed(Clone)"));
            // Slot3 is a goal, not a purchase: it shows its text and the progress, 1 of 2 levels.
            var goal = runner.Run("click Slot3");
            Assert.Contains("AchievementInfo: COMPLETE 2 LEVELS", goal);
            Assert.Contains("AchievementStats: 1/2", goal);
            Assert.Contains("AchievementInfo: PLAY THE GAME FOR 3 DAYS", Run(runner, "key Escape", "click Slot4"));
            runner.Run("key Escape");
            // A new start on the same data still shows the blue cart, so both the purchase and the
            // choice are saved.
            Play.Start(keepData: true).Run("wait 1");
            Assert.True(Shown("PlayerBlue(Clone)") && !Shown("PlayerRed(Clone)"));
        }

        [Fact]
        public void StoreClickOnTheActiveItemDoesNothingAndALockedClickIsKeptForBuy()
        {
            var runner = AtMenu(rubies: 100);
            int changes = 0;
            // Counts changes of the active item.
            StoreManager.Instance.EventOnActiveItemChanged += _ => changes++;
            // Slot2 is locked, so it opens the price pop-up; clicking Slot1, already active, then
            // changes nothing and leaves the pop-up open.
            Run(runner, "click Store", "click Slot2", "click Slot1");
            Assert.True(Shown("PricePopUp") && Shown("PlayerRed(Clone)") && changes == 0);
            // Buy still buys Slot2, the locked slot clicked last, and spends all 100 rubies.
            Assert.Contains("Rubies: 0", runner.Run("click Buy"));
            Assert.True(Shown("PlayerBlue(Clone)") && !Shown("PlayerRed(Clone)"));
            // Slot1 is owned, so one click makes it active again.
            runner.Run("click Slot1");
            Assert.True(Shown("PlayerRed(Clone)") && !Shown("PlayerBlue(Clone)"));
        }

        [Fact]
        public void AStoreChoiceWhileTheCartRidesLeavesTheCameraWhereItIs()
        {
            var runner = AtMenu(rubies: 100);
            // Each round cuts the tower by its full capacity and waits 4 s, until the final screen
            // shows and the level is complete.
            for (string screen = ""; !screen.Contains("FinalText"); screen = runner.Run("wait 4"))
                Level.Instance.Tower.OnBulletHit(Level.Instance.Tower.BulletsCapacity);
            runner.Run("click Menu");
            var camera = Camera.main.transform;
            var spot = camera.position;
            Run(runner, "click Store", "click Slot2", "click Buy");
            // A store choice made while the cart rides must leave the camera unparented and where
            // it was.
            Assert.True(Shown("PlayerBlue(Clone)") && camera.parent == null && camera.position == spot);
        }

        [Fact]
        public void EscapeClosesThePopUpBeforeTheStore()
        {
            var runner = AtMenu(rubies: 100);
            // For both kinds of pop-up, the first Escape closes only the pop-up and the second
            // closes the store, without the exit hint.
            foreach (var slot in new[] { "Slot3", "Slot2" })
            {
                Run(runner, "click Store", "click " + slot, "key Escape");
                Assert.True(Shown("StoreTitle") && !Shown("PricePopUp") && !Shown("AchievementPopUp"));
                runner.Run("key Escape");
                Assert.False(Shown("StoreTitle") || Shown("ExitHint"));
            }
            // After a purchase the pop-up is already closed, so a single Escape closes the store.
            Run(runner, "click Store", "click Slot2", "click Buy", "key Escape");
            Assert.False(Shown("StoreTitle"));
        }

        [Fact]
        public void GoalsMetUnlockAtTheMenuOnceWithOneAlert()
        {
            var runner = Play.Start();
            runner.Run("offline");
            runner.Run("wait 3");
            Lose(runner);
            // maxLevel 2 and a first run three days back meet the goals of Slot3 and Slot4.
            PlayerPrefs.SetInt("maxLevel", 2); // as if level 1 was completed
            PlayerStats.Instance.FirstRunDate = DateTime.Now.AddDays(-3);
            var menu = runner.Run("key M");
            // The goals met are announced once, by the NEW! alert, when the menu comes back after
            // the loss.
            Assert.Contains("UnlockedAlert: NEW!", menu);
            // Opening the store clears the alert.
            Assert.DoesNotContain("NEW!", Run(runner, "wait 3", "click Store"));
            runner.Run("click Slot3");
            // Unlocked goals select their cart directly, with no pop-up.
            Assert.True(Shown("PlayerGreen(Clone)") && !Shown("AchievementPopUp"));
            runner.Run("click Slot4");
            Assert.True(Shown("PlayerGold(Clone)") && !Shown("AchievementPopUp"));
            Run(runner, "key Escape", "wait 3");
            Lose(runner);
            // A second loss brings no new alert, because the goals are already unlocked.
            Assert.DoesNotContain("NEW!", runner.Run("key M"));
        }

        [Fact]
        public void DaysPlayedStartOverAfterADayAway()
        {
            // Last run two days ago resets the count of days to 0 of 3; 0.1 days ago keeps the
            // three days, and the gold cart is unlocked.
            foreach (var (away, stats) in new[] { (-2.0, "AchievementStats: 0/3"), (-0.1, null) })
            {
                Play.Fresh();
                Saver.Save(PlayerStats.FIRST_RUN_DATE, DateTime.Now.AddDays(-3));
                Saver.Save(PlayerStats.LAST_RUN_DATE, DateTime.Now.AddDays(away));
                PlayerPrefs.SetInt(PlayerStats.ITS_FIRST_GAME_LAUNCH, 1);
                var screen = Run(Play.Start(keepData: true), "wait 1", "click Store", "click Slot4");
                if (stats != null) Assert.Contains(stats, screen);
                else Assert.True(Shown("PlayerGold(Clone)") && !Shown("AchievementPopUp"));
            }
        }

        [Fact]
        public void QualitySettingsApplyEachLevel()
        {
            var runner = AtMenu();
            // Key O opens the settings just as the button does, with High chosen at first.
            Assert.Contains("SettingsTitle: GRAPHICS", runner.Run("key O"));
            Assert.Equal(ToggleOn, LabelColor("HighLabel"));
            runner.Run("key Escape");
            Assert.Contains("SettingsTitle: GRAPHICS", runner.Run("click Settings"));
            foreach (var (name, level, width) in new[] { ("Low", 0, 540), ("Medium", 1, 810), ("High", 2, 1080) })
            {
                runner.Run("click " + name);
                // Each level sets the quality and the screen width: Low gives 540 (half of 1080),
                // Medium 810 (three quarters), High 1080.
                Assert.Equal((level, width), (QualitySettings.GetQualityLevel(), Screen.width));
                Assert.Equal(ToggleOn, LabelColor(name + "Label"));
                // Exactly one label has the chosen colour after each click.
                Assert.Equal(1, new[] { "LowLabel", "MediumLabel", "HighLabel" }.Count(l => LabelColor(l) == ToggleOn));
            }
        }

        [Fact]
        public void ChosenQualityIsAppliedAtTheNextStart()
        {
            Run(AtMenu(), "click Settings", "click Low");
            var runner = Play.Start(keepData: true);
            // The saved choice is applied as the engine starts, before the menu, and the Low
            // toggle is marked when the settings open.
            Assert.Equal((0, 540), (QualitySettings.GetQualityLevel(), Screen.width));
            Assert.Contains("SettingsTitle", Run(runner, "wait 3", "click Settings"));
            Assert.Equal(ToggleOn, LabelColor("LowLabel"));
            Assert.NotEqual(ToggleOn, LabelColor("HighLabel"));
        }

        [Fact]
        public void DailyRewardIsClaimedSavedAndCountedDown()
        {
            var runner = Play.Start();
            // Sets the private rewardInterval by reflection to 1, so the next claim is due soon
            // after a claim.
            EngineHost.SetField(UnityEngine.Object.FindObjectOfType<RewardTimer>(), "rewardInterval", 1);
            Assert.Contains("Claim", Buttons(runner.Run("wait 0.1")));
            var claimed = runner.Run("click Claim");
            // A claim gives 50 rubies and restarts the countdown.
            Assert.Contains("Rubies: 50", claimed);
            Assert.Contains("Seconds: 00", claimed);
            Assert.DoesNotContain("Claim", Buttons(claimed));
            // The claim time is saved: a new start on the same data offers no claim.
            runner = Play.Start(keepData: true);
            Assert.DoesNotContain("Claim", Buttons(runner.Run("wait 0.1")));
            // The due time is saved as a DateTime from the clock (as in the next test), so real
            // time has to pass, not just game time; then a second claim reaches 100.
            Thread.Sleep(1100);
            Assert.Contains("Rubies: 100", Run(runner, "wait 1.1", "click Claim"));
        }

        [Fact]
        public void RewardCountdownShowsHoursMinutesSecondsAndTheClaimOnceDue()
        {
            Play.Fresh();
            // 3725 s is 1 h 2 min 5 s. Only the "0" of the seconds is checked, because a little
            // real time passes before the screen is read.
            Saver.Save(RewardTimer.TimeMemoryID, DateTime.Now.AddSeconds(3725));
            var screen = Play.Start(keepData: true).Run("wait 0.1");
            Assert.Contains("Hours: 01\nMinutes: 02\nSeconds: 0", screen);
            Assert.DoesNotContain("Claim", Buttons(screen));
            // A due time already past shows Claim and no countdown.
            Saver.Save(RewardTimer.TimeMemoryID, DateTime.Now.AddSeconds(-1));
            screen = Play.Start(keepData: true).Run("wait 0.1");
            Assert.Contains("Claim", Buttons(screen));
            Assert.DoesNotContain("Seconds:", screen);
        }

        [Fact]
        public void BackKeyClosesAViewThenHintsThenQuits()
        {
            var runner = AtMenu();
            // The first Escape closes the open view and shows no hint.
            Run(runner, "click Settings", "key Escape");
            Assert.False(Shown("SettingsTitle") || Shown("ExitHint"));
            Assert.Contains("ExitHint: Press back again to exit", runner.Run("key Escape"));
            Assert.False(runner.HasQuit);
            // A second Escape within the window quits.
            Assert.Contains("quit", Run(runner, "wait 1", "key Escape"));
        }

        [Fact]
        public void SecondEscapeAfterTheWindowOnlyShowsTheHintAgain()
        {
            var runner = AtMenu();
            // After 2.5 s the hint is gone, and the next Escape only shows it again.
            Run(runner, "key Escape", "wait 2.5");
            Assert.False(Shown("ExitHint"));
            Assert.Contains("ExitHint", runner.Run("key Escape"));
            Assert.False(runner.HasQuit);
        }

        [Fact]
        public void PromoClipsCycleInTheMenusAndOpenTheShownLink()
        {
            var runner = Play.Start();
            // The first promo clip shows after 1 s and links to its page; 3 s later the next clip
            // links to another.
            Assert.Contains("open URL: market://details?id=com.example.racerpromo", Run(runner, "wait 1", "click PromoVideo"));
            Assert.Contains("open URL: market://details?id=com.example.winterpromo", Run(runner, "wait 3", "click PromoVideo"));
            // The promo is hidden in the store, in the settings and during play, and comes back
            // when each view closes.
            Assert.DoesNotContain("PromoVideo", runner.Run("click Store"));
            Assert.Contains("PromoVideo", runner.Run("key Escape"));
            Assert.DoesNotContain("PromoVideo", runner.Run("click Settings"));
            Assert.Contains("PromoVideo", runner.Run("key Escape"));
            Assert.DoesNotContain("PromoVideo", runner.Run("hold 0.5"));
            // Offline from the start, no promo shows at all; the Escape here closes the store.
            Assert.DoesNotContain("PromoVideo", Run(Play.Start(), "offline", "wait 3", "click Store", "key Escape"));
            Assert.False(Shown("StoreTitle"));
        }

        [Fact]
        public void RateButtonOpensTheStoreLink()
        {
            Assert.Contains("open URL: market://details?id=com.exampledev.game", AtMenu().Run("click Rate"));
        }
    }
}
