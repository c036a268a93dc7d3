using System;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The start: plays the engine's part for scene "game" (default) or "samples", then reads one
    /// command a line from standard input.
    /// </summary>
    public static class Program
    {
        public static void Load(string scene)
        {
            if (scene == "samples") SamplesScene.Load();
            else GameScene.Load();
        }

        public static int Main(string[] args)
        {
            var scene = args.Length > 0 ? args[0] : "game";
            if (scene != "game" && scene != "samples")
            {
                Console.Error.WriteLine("usage: player [game|samples] < commands");
                return 2;
            }
            Load(scene);
            string line;
            while ((line = Console.ReadLine()) != null) Commands.Execute(line);
            return 0;
        }
    }
}
