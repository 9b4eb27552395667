/*
 * Tests the console through the single shared game: the welcome text after StartSession, how
 * earlier output turns grey, how the view follows new lines and pages, and how Primitives.GetLines
 * wraps text. The tests that use the session call StartSession first, because earlier tests in the
 * collection leave the shared game changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Auxiliary;
using Xunit;
using static ImprovedXnaGame.Tests.Player;

namespace ImprovedXnaGame.Tests
{
    [Collection("Game")]
    public class ConsoleTests
    {
        [Fact]
        public void StartShowsTheWelcomeWrappedToTheConsoleAndSuggestsBegin()
        {
            Game.StartSession();
            List<string> lines = Game.Session.ConsoleOutput;
            string welcome = Game.Session.Locations[LocationID.Splash].Description;
            // Splitting both sides on spaces and newlines and dropping empty entries compares only
            // the words, so the wrapped lines must hold every word of the description in order,
            // wherever the breaks fell.
            Assert.Equal(welcome.Split(' ', '\n').Where(w => w != ""), string.Join(" ", lines).Split(' ').Where(w => w != ""));
            // More lines than the description has paragraphs shows that wrapping to the console
            // width split at least one paragraph.
            Assert.True(lines.Count > welcome.Split('\n').Length);
            Assert.All(lines, l => Assert.True(Library.FontConsoleNormal.MeasureString(l).X <= ImprovedGame.rectConsoleTopInner.Width));
            Assert.Equal("", Game.Input);
            Assert.Equal(new[] { "begin" }, Game.Suggestions.Select(c => c.ToString()));
            Assert.Single(Game.AvailableCommands.Intersect(Game.RecommendedCommands));
        }

        [Fact]
        public void EarlierCommandsTurnGreyTheViewFollowsAndClearEmpties()
        {
            Game.StartSession();
            Run("help");
            int afterHelp = Game.Session.ConsoleTotalLines;
            Run("begin");
            // LinesAdded sets GreyOutputUntil to the line count the previous command left, so
            // everything up to the end of the help output turns grey once "begin" writes.
            Assert.Equal(afterHelp, Game.GreyOutputUntil);
            Assert.True(Game.Session.ConsoleTotalLines > Game.ConsoleMaxLines);
            // With more lines than fit, the view starts at total minus ConsoleMaxLines, so the
            // last page ends on the newest line.
            Assert.Equal(Game.Session.ConsoleTotalLines - Game.ConsoleMaxLines, Game.ConsoleOutputCurrentLine);

            Run("clear");
            Assert.Empty(Game.Session.ConsoleOutput);
            Assert.Equal(-1, Game.GreyOutputUntil);
            Run("look around");
            // Grey ends at the count the clear left, which is 0, so no line is grey.
            Assert.Equal(0, Game.GreyOutputUntil);
            // The short output fits on one page, and Math.Max keeps the start at 0 instead of
            // going negative.
            Assert.Equal(0, Game.ConsoleOutputCurrentLine);
        }

        [Fact]
        public void PagesScrollWithinTheConsole()
        {
            Game.StartSession();
            Run("help", "begin");
            int last = Game.ConsoleOutputCurrentLine;
            Game.ScrollConsole(1);
            // The view already shows the last page, so the clamp in ScrollConsole keeps it there.
            Assert.Equal(last, Game.ConsoleOutputCurrentLine);
            Game.ScrollConsole(-1);
            Assert.Equal(Math.Max(0, last - Game.ConsoleMaxLines), Game.ConsoleOutputCurrentLine);
            Game.ScrollConsole(-100);
            Assert.Equal(0, Game.ConsoleOutputCurrentLine);
        }

        [Fact]
        public void LinesBreakAtLineEndsAndLongWordsAreCut()
        {
            var font = Library.FontConsoleNormal;
            var narrow = new Microsoft.Xna.Framework.Rectangle(0, 0, (int)font.MeasureString(new string('x', 10)).X, 100);
            // The rectangle is ten x wide: "ab cd" fits, the empty paragraph stays "", the 25 x
            // are cut as 10, 10 and the remaining 5, and "ab" is a line of its own.
            List<string> lines = Primitives.GetLines("ab cd\r\n\n" + new string('x', 25) + "\nab", narrow, font);
            Assert.Equal(new[] { "ab cd", "", new string('x', 10), new string('x', 10), "xxxxx", "ab" }, lines);
        }
    }
}
