// Shoot, supershot, clear an island, complete a level, lose and restart, second chance,
// played through the example, then the rules they rest on.
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PlayTests
    {
        /// <summary>Starts on fresh data holding these PlayerPrefs (offline: no rewarded video loads) and waits for the menu.</summary>
        static Runner Start(bool online = true, params (string key, int value)[] prefs)
        {
            // Play.Fresh empties the data and resets the engine, so the prefs are set after it and
            // the start keeps them.
            Play.Fresh();
            foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
            var run = Play.Start(keepData: true);
            if (!online) run.Run("offline");
            run.Run("wait 4");
            return run;
        }

        /// <summary>How far (degrees) each wall stands from the line between its ring's centre and the cart, from the find lists.</summary>
        static double[] WallAngles(Runner run)
        {
            // The cart's position comes from the second line of the find output.
            var cart = At(run.Run("find PlayerRed").Split('\n')[1]);
            var lines = run.Run("find WallsLine").Split('\n');
            // Wall lines are named WallsLine, a digit, then Wall. Their ring is the line whose
            // name is the first 10 characters (WallsLine plus that digit) followed by a space.
            return lines.Where(l => Regex.IsMatch(l, @"^WallsLine\dWall")).Select(wall =>
            {
                var centre = At(lines.First(l => l.StartsWith(wall.Substring(0, 10) + " ")));
                var at = At(wall);
                // Bearings around the ring's centre in the x-z plane, Atan2(x, z) measured from
                // +z, for the wall and for the cart; the result is their difference in degrees.
                double a = System.Math.Abs(System.Math.Atan2(at.x - centre.x, at.z - centre.z) - System.Math.Atan2(cart.x - centre.x, cart.z - centre.z)) * 180 / System.Math.PI;
                // Folds the difference into 0 to 180: a raw 350 gives 10.
                return a > 180 ? 360 - a : a;
            }).ToArray();
        }

        static (double x, double z) At(string line)
        {
            // Parses the last "(x, y, z)" on the line in the invariant culture and keeps x and z.
            var p = line[(line.LastIndexOf('(') + 1)..line.LastIndexOf(')')].Split(", ").Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            return (p[0], p[2]);
        }

        static string When(Runner run, Func<double[], bool> walls, string command)
        {
            // Polls every 0.05 s of game time, at most 1000 times (50 s), before failing.
            for (int i = 0; !walls(WallAngles(run)); i++)
            {
                Assert.True(i < 1000, "the walls never came round");
                run.Run("wait 0.05");
            }
            return run.Run(command);
        }

        /// <summary>Runs the command once every wall is at least `clear` degrees off the line of fire.</summary>
        static string Clear(Runner run, string command, double clear = 70) => When(run, a => a.All(x => x >= clear), command);

        /// <summary>Runs the command once a wall stands on the line of fire.</summary>
        static string Aim(Runner run, string command) => When(run, a => a.Any(x => x < 5), command);

        /// <summary>Fires one ball at a time between the walls until the screen shows `seen`.</summary>
        static string ShootUntil(Runner run, string seen)
        {
            for (int i = 0; i < 300; i++)
            {
                // Fires one short press only when every wall is at least 70 degrees off the line,
                // then waits 0.45 s for the ball to land; after 300 shots without the text, the
                // test fails.
                Clear(run, "hold 0.05");
                var screen = run.Run("wait 0.45");
                if (screen.Contains(seen)) return screen;
            }
            throw new Exception("never saw " + seen);
        }

        /// <summary>
        /// Reads a "name: number" line; a missing line makes int.Parse fail on the empty match.
        /// </summary>
        static int Shown(string screen, string name) => int.Parse(Regex.Match(screen, "^" + name + ": (\\d+)$", RegexOptions.Multiline).Groups[1].Value);

        /// <summary>
        /// Counts the wall lines the same way WallAngles finds them.
        /// </summary>
        static int Walls(Runner run) => Regex.Matches(run.Run("find WallsLine"), @"^WallsLine\dWall", RegexOptions.Multiline).Count;

        // ---- Playing through ----

        [Fact]
        public void HoldingShootsTheTowerAtTheFireRateWhileTheRingsTurn()
        {
            var run = Start();
            var rings = run.Run("find WallsLine");
            var tower = Shown(run.Run("wait 0.5"), "TowerCount");
            // The rings have moved within half a second.
            Assert.NotEqual(rings, run.Run("find WallsLine"));
            Clear(run, "hold 1.2", 110);
            var screen = run.Run("wait 0.5");
            // With the walls at least 110 degrees clear, a 1.2 s hold fires three balls: the tower
            // loses 3 and the score is 3.
            Assert.Equal(tower - 3, Shown(screen, "TowerCount"));
            Assert.Contains("ScoreText: 3\n", screen);
            // Play has started, so the menu's Store button is gone.
            Assert.DoesNotContain("buttons: Store", screen);
        }

        [Fact]
        public void HoldingChargesSupershotsThatBreakTheWallInTheirWayAndCutFive()
        {
            var run = Start(online: false);
            // Offline, so no video is involved; a 1.1 s hold charges one supershot and brings up
            // its button and a single icon.
            var screen = Clear(run, "hold 1.1", 110);
            Assert.Contains("buttons: SuperShotButton\n", screen);
            Assert.Single(run.Run("find SupershotIcon").Split('\n'), l => l.StartsWith("SupershotIcon(Clone)"));
            var tower = Shown(run.Run("wait 0.5"), "TowerCount");
            Aim(run, "key S");
            // Aimed at a wall, the supershot still cuts five from the tower and breaks the wall,
            // leaving none.
            Assert.Equal(tower - 5, Shown(run.Run("wait 0.6"), "TowerCount"));
            Assert.Equal(0, Walls(run));
            run.Run("hold 1.1");
            tower = Shown(run.Run("wait 0.5"), "TowerCount");
            run.Run("click SuperShotButton");
            screen = run.Run("wait 0.6");
            // The button fires a newly charged supershot too, and disappears once it is spent.
            Assert.Equal(tower - 5, Shown(screen, "TowerCount"));
            Assert.DoesNotContain("SuperShotButton", screen);
        }

        [Fact]
        public void ShootingDownTheTowerAndItsRubyClearsTheIslandAndTheCartRidesOn()
        {
            var run = Start();
            // The ruby amount is read before shooting; clearing the island adds it to the rubies.
            int ruby = Level.Instance.CurrentIsland.Reward.Amount;
            var screen = ShootUntil(run, "TowerCount: 0\n");
            Assert.Contains("Rubies: " + ruby + "\n", screen);
            Assert.Equal(0, Walls(run));
            screen = run.Run("wait 4");
            // After 4 s of riding, the next island has a tower and one wall, and the cart has left
            // its start position.
            Assert.True(Shown(screen, "TowerCount") > 0);
            Assert.Equal(1, Walls(run));
            Assert.DoesNotContain("(0.00, 0.10, 0.00)", run.Run("find PlayerRed"));
        }

        [Fact]
        public void ClearingTheLastIslandCompletesTheLevelAndContinueBuildsTheNext()
        {
            var run = Start();
            var ruby = Level.Instance.Islands[0].Reward;
            var screen = ShootUntil(run, "FinalText: Level 1 completed\n");
            // The final score equals the score shown during play and becomes the best.
            int score = Shown(screen, "FinalScore");
            Assert.Contains("ScoreText: " + score + "\nRubies: ", screen);
            Assert.Contains("BestScore: best: " + score + "\n", screen);
            Assert.Contains("Continue, Menu\n", screen);
            screen = run.Run("click Continue");
            Assert.Contains("LevelText: LEVEL 2\n", screen);
            Assert.DoesNotContain("FinalText", screen);
            // The same reward object is back on the first island of level 2.
            Assert.Same(ruby, Level.Instance.Islands[0].Reward); // the islands reached gave their rubies back to the pool
            // A new start keeps level 2 and the score.
            Assert.Contains("LevelText: LEVEL 2\nScoreText: " + score + "\n", Play.Start(keepData: true).Run("wait 4"));
        }

        [Fact]
        public void AWallHitEndsTheRunAndRRestartsFromTheFirstIsland()
        {
            var run = Start(online: false);
            ShootUntil(run, "TowerCount: 0\n");
            run.Run("wait 4");
            // Offline, so a wall hit gives no second chance and ends the run.
            Aim(run, "hold 0.05");
            var screen = run.Run("wait 1");
            int score = Shown(screen, "ScoreText");
            Assert.Contains("FinalText: TRY AGAIN!\nFinalScore: " + score + "\n", screen);
            Assert.Contains("Replay, Menu\n", screen);
            Assert.Contains("BestScore: best: " + score + "\n", screen);
            // R restarts with score 0, back at the first island with the cart at its start, where
            // the next ball scores 1.
            screen = run.Run("key R");
            Assert.Contains("ScoreText: 0\n", screen);
            Assert.DoesNotContain("FinalText", screen);
            Assert.True(Shown(run.Run("wait 4"), "TowerCount") > 0);
            Assert.Contains("(0.00, 0.10, 0.00)", run.Run("find PlayerRed"));
            Assert.Contains("ScoreText: 1\n", Clear(run, "hold 0.05") + run.Run("wait 0.5"));
        }

        [Fact]
        public void TheSecondChancePlaysOnForRubiesOrAVideoAndNoShowsTryAgain()
        {
            // Sixty rubies pay for one second chance at 50, leaving 10.
            var run = Start(prefs: (RubyCounter.memoryKey, 60));
            Aim(run, "hold 0.05");
            var screen = run.Run("wait 1");
            Assert.Contains("SecondChanceText: CONTINUE?\nRubyPrice: 50\n", screen);
            Assert.Contains("Ruby, Video, No\n", screen);
            screen = run.Run("click Ruby");
            Assert.Contains("Rubies: 10\n", screen);
            Assert.DoesNotContain("CONTINUE?", screen);
            Assert.Contains("ScoreText: 1\n", Clear(run, "hold 0.05") + run.Run("wait 0.5"));
            Aim(run, "hold 0.05");
            // Ten rubies are too few, so the Ruby button is off and the video is used instead.
            Assert.Contains("Ruby (off), Video, No\n", run.Run("wait 1"));
            screen = run.Run("click Video");
            Assert.Contains("ad shown: rewarded video\n", screen);
            Assert.DoesNotContain("CONTINUE?", screen);
            Assert.Contains("ScoreText: 2\n", Clear(run, "hold 0.05") + run.Run("wait 0.5"));
            Aim(run, "hold 0.05");
            Assert.Contains("CONTINUE?", run.Run("wait 1"));
            // Refusing ends the run with the score of 2 kept as the final score.
            screen = run.Run("click No");
            Assert.Contains("FinalText: TRY AGAIN!\nFinalScore: 2\n", screen);
            Assert.DoesNotContain("CONTINUE?", screen);
            Assert.Contains("ScoreText: 0\n", run.Run("click Replay"));
        }

        // ---- The rules ----

        [Fact]
        public void ShotsStopAtTheTowerCapacityAndWhileASupershotFlies()
        {
            var run = Start();
            var bullets = BulletsManager.Instance;
            var cart = UnityEngine.Object.FindObjectOfType<Player>().transform;
            // A fired supershot blocks both kinds of shot until it lands.
            Assert.True(bullets.ShotSupershot(cart.position, cart.forward, Color.red));
            Assert.False(bullets.ShootSimpleBullet(cart.position, cart.forward));
            Assert.False(bullets.ShotSupershot(cart.position, cart.forward, Color.red));
            var screen = run.Run("wait 1");
            var tower = Level.Instance.Tower;
            // Capacity is the blocks left in the tower plus the reward's hardness. The TowerCount
            // shown equals it, and exactly that many balls are accepted before one is refused.
            int capacity = tower.ActiveCount + Level.Instance.CurrentIsland.Reward.CurrentHardness;
            Assert.Equal(capacity, Shown(screen, "TowerCount"));
            for (int i = 0; i < capacity; i++)
                Assert.True(bullets.ShootSimpleBullet(cart.position, cart.forward));
            Assert.False(bullets.ShootSimpleBullet(cart.position, cart.forward));
        }

        [Fact]
        public void ACutPastTheTopGoesToTheReward()
        {
            var run = Start();
            var tower = Level.Instance.Tower;
            var ruby = Level.Instance.CurrentIsland.Reward;
            Clear(run, "hold 0.05");
            run.Run("wait 0.5");
            // Leaves three blocks; a supershot cuts five, so two spill over to the ruby and its
            // hardness drops by 2.
            tower.OnBulletHit(tower.ActiveCount - 3);
            UnityEngine.Object.FindObjectOfType<Player>().PlayerShooting.AddSuperShot();
            run.Run("key S");
            var screen = run.Run("wait 1");
            Assert.Equal(0, tower.ActiveCount);
            Assert.Equal(ruby.Amount - 2, ruby.CurrentHardness);
            Assert.Contains("TowerCount: " + ruby.CurrentHardness + "\n", screen);
        }

        [Fact]
        public void ASupershotPassesThroughTheWallItBreaksWhileABallStops()
        {
            var run = Start();
            int tower = Shown(Aim(run, "hold 0.05"), "TowerCount");
            var screen = run.Run("wait 1");
            // A ball that hits a wall stops there: the tower is unchanged and the second chance is
            // offered.
            Assert.Equal(tower, Shown(screen, "TowerCount"));
            Assert.Contains("CONTINUE?", screen);
            run.Run("click Video");
            UnityEngine.Object.FindObjectOfType<Player>().PlayerShooting.AddSuperShot();
            Aim(run, "key S");
            // After the video, a supershot aimed at the wall cuts five and breaks it.
            Assert.Equal(tower - 5, Shown(run.Run("wait 1"), "TowerCount"));
            Assert.Equal(0, Walls(run));
        }

        [Fact]
        public void InputActsOnlyInItsState()
        {
            var run = Start(online: false);
            int tower = Shown(run.Run("wait 0"), "TowerCount");
            // In the menu: R and C do nothing, a press starts the game.
            foreach (var key in new[] { "key R", "key C" })
                Assert.Contains("TowerCount: " + tower + "\n", run.Run(key));
            // A press in the menu starts play and leaves the menu.
            var screen = Clear(run, "hold 0.05");
            Assert.DoesNotContain("buttons: Store", screen);
            // In play: R, C and M do nothing.
            run.Run("wait 0.5");
            foreach (var key in new[] { "key R", "key C", "key M" })
                Assert.Contains("TowerCount: " + (tower - 1) + "\nLevelText: LEVEL 1\nScoreText: 1\n", run.Run(key));
            Aim(run, "hold 0.05");
            Assert.Contains("TRY AGAIN!", run.Run("wait 1"));
            // On the final screen a press starts nothing; the menu button restarts while no level remains.
            Assert.Contains("FinalText: TRY AGAIN!", run.Run("hold 0.05"));
            // The level is not complete, so Menu restarts it from score 0.
            screen = run.Run("click Menu");
            Assert.Contains("ScoreText: 0\n", screen);
            Assert.Contains("buttons: Store", screen);
            // While the cart rides and the tower rises, a press does not start the game.
            Assert.Contains("buttons: Store", run.Run("hold 0.05"));
            run.Run("wait 4");
            // The press is ignored only until the ride ends; 4 s later a press starts play.
            Assert.DoesNotContain("buttons: Store", run.Run("hold 0.05"));
            // With the level completed, the menu button continues.
            for (screen = ""; !screen.Contains("FinalText"); screen = run.Run("wait 4"))
                Level.Instance.Tower.OnBulletHit(Level.Instance.Tower.BulletsCapacity);
            // With the level complete, M goes on to level 2.
            Assert.Contains("LevelText: LEVEL 2\n", run.Run("key M"));
        }

        [Fact]
        public void EachMovementAssetTurnsByItsOwnSettingsFirstOverItsStartInterval()
        {
            Play.Fresh();
            T Asset<T>(params (string field, object value)[] fields) where T : ScriptableObject
            {
                // Assets get their serialized fields by reflection, as an inspector would set
                // them.
                var asset = ScriptableObject.CreateInstance<T>();
                foreach (var (field, value) in fields) EngineHost.SetField(asset, field, value);
                return asset;
            }
            FloatVariable Float(float value) => Asset<FloatVariable>(("value", value));
            float Turn(Movement asset)
            {
                var ring = new GameObject("Ring").transform;
                var movement = asset.GetInstance();
                // Sixty moves are taken as one second; the angle turned is read after them.
                for (int i = 0; i < 60; i++) movement.Move(ring);
                return ring.eulerAngles.y;
            }
            // Both ends of the random range are 3, so every draw gives 3.
            var drawn = Asset<RandomFloatVariable>(("value", 3f), ("secondValue", 3f));
            // One second at 90 degrees a second over a start interval of 1 s (later ones last 3 s).
            Assert.InRange(Turn(Asset<VariableMovement>(("startSpeed", Float(90)), ("startDirection", Float(1)), ("startInterval", Float(1)), ("runtimeInterval", drawn))), 89.5f, 90.5f);
            // With no runtimeInterval at all, the start interval alone must still drive the turn.
            Assert.InRange(Turn(Asset<VariableMovement>(("startSpeed", Float(30)), ("startDirection", Float(1)), ("startInterval", Float(1)))), 29.5f, 30.5f);
        }

        [Fact]
        public void AHeadMaskPaintsTheVerticesOfItsColoursWhateverTheirAlpha()
        {
            Play.Fresh();
            var head = new GameObject("Head").AddComponent<MeshPaintableMask>();
            head.Mesh = new Mesh { colors32 = new[] { new Color32(255, 0, 0, 255), new Color32(0, 255, 0, 255) } };
            // The mask's red has alpha 0 and the vertex's red alpha 255, yet only RGB is compared,
            // so the vertex still matches.
            EngineHost.SetField(head, "mask", new[] { new Color32(255, 0, 0, 0) });
            head.Paint(new Color32(0, 0, 255, 255), 0);
            // Only the matching vertex turns blue; the green one keeps its colour.
            Assert.Equal(new[] { new Color32(0, 0, 255, 255), new Color32(0, 255, 0, 255) }, head.Mesh.colors32);
        }

        [Fact]
        public void ObstaclesSpendTheLevelAsAWallBudget()
        {
            // Level 1: the first wall costs 10 points. Level 11 has 11 to 16 points: the first wall
            // and a constant movement (price 0) leave 1 to 6, enough for one wall more.
            Assert.Equal(1, Walls(Start()));
            Assert.Equal(2, Walls(Start(prefs: ("maxLevel", 11))));
        }

        [Fact]
        public void SupershotChargeGrowsWhileHeldAndDrainsAfterRelease()
        {
            var run = Start(online: false);
            var head = UnityEngine.Object.FindObjectOfType<Player>().GetComponentInChildren<MeshPaintableMask>();
            // Green of the head's first vertex.
            int Green() => head.Mesh.colors32[0].g; // from the start colour's 60 toward the first level's 200
            Clear(run, "hold 0.5", 110);
            int held = Green();
            // A 0.5 s hold gives a partial charge, with green between 100 and 160.
            Assert.InRange(held, 100, 160);
            run.Run("wait 0.25");
            // Released, the charge drains: lower after 0.25 s, and back to 60 after 0.55 s.
            Assert.InRange(Green(), 61, held - 20);
            run.Run("wait 0.3");
            Assert.Equal(60, Green());
            // A full charge reaches a level, which the drain does not take back.
            Assert.Contains("SuperShotButton", Clear(run, "hold 1.1", 110));
            run.Run("wait 1");
            // A full 1.1 s charge reaches the level at 200 and keeps it a second later, with one
            // icon.
            Assert.Equal(200, Green());
            Assert.Single(run.Run("find SupershotIcon").Split('\n'), l => l.StartsWith("SupershotIcon(Clone)"));
        }
    }
}
