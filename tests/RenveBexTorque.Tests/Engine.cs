using System;
using System.IO;
using RenveBex.Torque.GameUtil;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RenveBexTorque.Tests
{
    /// <summary>
    /// Starts a game as a program does, with standard input at its end, so that Run returns once
    /// the engine's services have started; frames are then run with Tick.
    /// </summary>
    static class Engine
    {
        public static TorqueGame Start()
        {
            Console.SetIn(new StringReader(""));
            TorqueGame game = new TorqueGame();
            game.Run();
            return game;
        }

        /// <summary>
        /// Writes a file beside the test program, where the engine looks for resources.
        /// </summary>
        public static void WriteFile(string path, string text)
        {
            string fullPath = Path.Combine(AppContext.BaseDirectory, path);
            Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
            File.WriteAllText(fullPath, text);
        }
    }
}
