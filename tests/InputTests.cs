/*
 * Tests typing, arrow selection and Enter, and the save and restore round trip through the
 * settings file. Setting Game.Input filters Suggestions and puts the selection back at 0;
 * RunSelectedCommand runs the highlighted entry, refreshes both command lists from the current
 * session and clears the input.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using static ImprovedXnaGame.Tests.Player;

namespace ImprovedXnaGame.Tests
{
    [Collection("Game")]
    public class InputTests
    {
        [Fact]
        public void TypedLettersNarrowTheSuggestionsAndArrowsChoose()
        {
            Game.StartSession();
            Run(ToLitCave);
            // The match ignores case, so "DOOR" finds every command text containing "door", in the
            // order of AvailableCommands.
            Game.Input = "DOOR";
            Assert.Equal(new[] { "open Metal Door", "unlock Metal Door", "break Metal Door", "examine Metal Door" }, Game.Suggestions.Select(c => c.ToString()));
            Game.MoveSelection(2);
            Game.MoveSelection(5);
            // From 0, +2 gives 2; +5 would give 7, but MoveSelection clamps it to Count - 1, which
            // is 3.
            Assert.Equal(3, Game.SelectedSuggestion);
            // Back to 2, "break Metal Door", which without the diamond only writes the hint.
            Game.MoveSelection(-1);
            Game.RunSelectedCommand();
            Assert.Contains("You need a sharp or hard object.", string.Join(" ", Game.Session.ConsoleOutput));
            Assert.Equal("", Game.Input);
            // Clearing the input through its setter resets the selection as well.
            Assert.Equal(0, Game.SelectedSuggestion);
        }

        [Fact]
        public void EnterRunsARecommendationAsItsCommandAndNothingWhereNoneFits()
        {
            Game.StartSession();
            Run("begin", "read Spellbook");
            // With the input empty the suggestions are recommendations; this lower-case text runs
            // as the available command whose text contains it, ignoring case, as the flag and the
            // missing flask confirm.
            int index = Game.Suggestions.FindIndex(c => c.ToString() == "pour in blue flask");
            Game.MoveSelection(index);
            Game.RunSelectedCommand();
            Assert.True(Game.Session.Flag_Step1Done);
            Assert.DoesNotContain(Game.Session.CurrentLocation.Items, i => i.ID == ItemID.BlueFlask);

            int lines = Game.Session.ConsoleTotalLines;
            Game.Input = "xyzzy";
            Assert.Empty(Game.Suggestions);
            // No suggestion matches, so RunSelectedCommand returns early: nothing is written and
            // the input stays.
            Game.RunSelectedCommand();
            Assert.Equal(lines, Game.Session.ConsoleTotalLines);
            Assert.Equal("xyzzy", Game.Input);
        }

        [Fact]
        public void RestoreBringsBackTheSavedSessionFromDisk()
        {
            // On Unix .NET takes the ApplicationData folder from XDG_CONFIG_HOME, so a fresh empty
            // folder means no saved file exists yet.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory().FullName);
            Game.StartSession();
            Assert.Contains("Cannot restore a saved game.", Run("restore"));

            Run(ToLitCave);
            Run("examine Glittering Object", "pick up Glittering Diamond");
            // Snapshot of the console at save time, compared with the restored console below.
            var saved = Game.Session.ConsoleOutput.ToList();
            Assert.Contains("Session successfully saved.", Run("save"));
            // Progress past the save that the restore must undo.
            Run("break Metal Door", "go downwards", "talk to Twilight Sparkle");

            Run("restore");
            Session restored = Game.Session;
            Assert.Equal(LocationID.DarkCave, restored.CurrentLocation.ID);
            // The serializer keeps object references, so the current location and the map's entry
            // come back as the same object.
            Assert.Same(restored.Locations[LocationID.DarkCave], restored.CurrentLocation);
            Assert.True(restored.Flag_CastLightSpell);
            Assert.False(restored.Flag_DoorDestroyed);
            Assert.Equal(ItemID.Diamond2, Assert.Single(restored.Inventory).ID);
            Assert.Contains(restored.CurrentLocation.Items, i => i.ID == ItemID.MetalDoor);
            // The console from the save comes back with all of it grey, followed by the restore
            // message.
            Assert.Equal(saved.Count, Game.GreyOutputUntil);
            Assert.Equal(saved, restored.ConsoleOutput.Take(saved.Count));
            Assert.StartsWith("Session restored.", restored.ConsoleOutput[saved.Count]);
            // RunSelectedCommand takes the commands from the replaced session, so the door command
            // is offered again.
            Assert.Contains("break Metal Door", Offered());
        }
    }
}
