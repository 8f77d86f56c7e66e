// Starts a scene and plays it from typed commands: dotnet run --project example -- [SCENE] [--seed N] [--data DIR]
using System;
using System.IO;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string scene = "Game", data = Path.Combine(AppContext.BaseDirectory, "data");
            int? seed = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--seed") seed = int.Parse(args[++i]);
                else if (args[i] == "--data") data = args[++i];
                else scene = args[i];
            }
            var runner = new Runner(scene, seed, data);
            Console.Write(runner.Screen());
            string line;
            while (!runner.HasQuit && (line = Console.ReadLine()) != null)
                Console.Write(runner.Run(line));
        }
    }
}
