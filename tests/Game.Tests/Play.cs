// Shared by the tests: one data folder for the whole run (Saver caches its paths), emptied for each fresh start.
using System.IO;
using Example;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    static class Play
    {
        public static readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Environment.ProcessId);

        /// <summary>Empties the data folder and starts the engine with no scene.</summary>
        public static void Fresh()
        {
            if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
            UnityEngine.EngineHost.Reset(DataPath);
        }

        /// <summary>Starts a scene as the example does; keepData plays on the saves of the last start.</summary>
        public static Runner Start(string scene = "Game", int seed = 1, bool keepData = false)
        {
            if (!keepData && Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
            return new Runner(scene, seed, DataPath);
        }
    }
}
