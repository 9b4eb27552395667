using System;
using System.IO;
using System.Linq;
using Xunit;

namespace ImprovedXnaGame.Tests
{
    /// <summary>
    /// Starts the real game once for all tests: RunOneFrame runs Initialize and LoadContent.
    /// </summary>
    public class GameFixture : IDisposable
    {
        public GameFixture()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory().FullName);
            new ImprovedGame().RunOneFrame();
        }

        public void Dispose()
        {
            ImprovedGame.Main.Dispose();
        }
    }

    /// <summary>
    /// The tests share one game and its static Main, so they run one after another.
    /// </summary>
    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }

    /// <summary>
    /// Plays the started game as a player does: types a command's text and presses Enter on it.
    /// </summary>
    public static class Player
    {
        /// <summary>
        /// The story's path from the start to each location, as in the help and the suggestions.
        /// </summary>
        public static readonly string[] ToOutside = { "begin", "read Spellbook", "pour in Blue Flask", "pour in Orange Flask", "talk to Clover the Clever", "cast summoning spell", "go outside" };
        public static readonly string[] ToLitCave = ToOutside.Concat(new[] { "cast weather-control spell", "cast light spell" }).ToArray();
        public static readonly string[] ToLavaRoom = ToLitCave.Concat(new[] { "examine Glittering Object", "pick up Glittering Diamond", "break Metal Door", "go downwards" }).ToArray();
        public static readonly string[] ToFinalDoor = ToLavaRoom.Concat(new[] { "talk to Twilight Sparkle", "talk to Fluttershy", "conjure rope", "pick up Long Rope", "talk to Applejack", "encourage (I believe in you.) Fluttershy", "send Fluttershy, Rainbow Dash and Rarity over", "teleport over and tell Twilight to do the same", "go downwards" }).ToArray();
        public static readonly string[] ToNarrativeCore = ToFinalDoor.Concat(new[] { "press button 14", "press button 6", "press button 8", "press button 2", "press button 15", "press button 7", "enter the Narrative Core" }).ToArray();

        public static ImprovedGame Game
        {
            get { return ImprovedGame.Main; }
        }

        /// <summary>
        /// Runs each command and returns what the last one wrote, its lines joined by spaces.
        /// </summary>
        public static string Run(params string[] commands)
        {
            string output = "";
            foreach (string command in commands)
            {
                int before = Game.Session.ConsoleTotalLines;
                Game.Input = command;
                int index = Game.Suggestions.FindIndex(c => c.ToString() == command);
                Assert.True(index >= 0, "not offered: " + command);
                Game.MoveSelection(index);
                Game.RunSelectedCommand();
                output = string.Join(" ", Game.Session.ConsoleOutput.Skip(before));
            }
            return output;
        }

        public static string[] Offered()
        {
            return Game.AvailableCommands.Select(c => c.ToString()).ToArray();
        }
    }
}
