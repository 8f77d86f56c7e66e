// Starting the game, and the two editor test scenes, played through the example.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartGeneratesTheLevelBuildsTheTowerAndWaitsInTheMenu()
        {
            var run = Play.Start();
            // "wait 4" lets the started game run before its screen text is returned for the checks
            // below.
            var screen = run.Run("wait 4");
            var tower = Level.Instance.Tower;
            Assert.Contains("LevelText: LEVEL 1\nScoreText: 0\nRubies: 0\nBestScore: best: 0\n", screen);
            // The tower counter shows the tower's BulletsCapacity on start.
            Assert.Contains("TowerCount: " + tower.BulletsCapacity + "\n", screen);
            Assert.True(tower.Count > 0);
            Assert.Contains("buttons: Store, Settings", screen);
            Assert.Equal(GameState.MENU, InputManager.Instance.CurrentState);
            Assert.Same(Level.Instance.Islands[0], Level.Instance.CurrentIsland);
            // Across all wall rows, exactly one wall is active in the hierarchy at the start.
            Assert.Single(Obstacles.Instance.WallsRows.SelectMany(r => r.Walls), w => w.gameObject.activeInHierarchy);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void CarrierTestCarriesTheCartToTo()
        {
            var run = Play.Start("CarrierTest");
            // The log text must match the scene's message exactly, spelling included.
            Assert.Contains("log: Start movment", run.Run("key M"));
            run.Run("wait 2");
            var to = EngineHost.Objects.First(o => o.name == "To").transform;
            // Unity's Vector3 == compares within a small tolerance, so the cart only has to arrive
            // at To's position.
            Assert.True(Object.FindObjectOfType<Carrier>().transform.position == to.position);
            // A straight trip: from, through and to on one line.
            to.position = new Vector3(0, 0, 8);
            run.Run("key M");
            run.Run("wait 3");
            Assert.True(Object.FindObjectOfType<Carrier>().transform.position == to.position);
        }

        [Fact]
        public void InstantiatingTestClonesItsReference()
        {
            var run = Play.Start("InstantiatingTest");
            run.Run("key I");
            // The "find" output must list a copy named "Reference(Clone)", the name Unity gives a
            // clone made by Instantiate.
            Assert.Contains("Reference(Clone) ", run.Run("find "));
        }
    }
}
