using System;
using System.Collections.Generic;
using Auxiliary;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ImprovedXnaGame
{
    /// <summary>
    /// The game: the console with the session's output, the input line under it and the command
    /// suggestions under that.
    /// </summary>
    public class ImprovedGame : Game
    {
        public static ImprovedGame Main;

        /// <summary>
        /// The console's inner area. Session.WriteLines wraps its text to this width.
        /// </summary>
        public static Rectangle rectConsoleTopInner;

        public GraphicsDeviceManager Graphics;

        public Session Session;

        public Session SavedSession;

        /// <summary>
        /// Console lines with a lower index are drawn grey.
        /// </summary>
        public int GreyOutputUntil = -1;

        public int ConsoleOutputCurrentLine;

        public int PreviousConsoleTotalLines;

        public int ConsoleMaxLines;

        public List<Command> AvailableCommands = new List<Command>();

        public List<Command> RecommendedCommands = new List<Command>();

        public int SelectedSuggestion;

        SpriteBatch spriteBatch;

        Texture2D pixel;

        Rectangle rectConsoleTop, rectInput, rectSuggestions;

        KeyboardState previousKeyboard;

        string input = "";

        public ImprovedGame()
        {
            Main = this;
            Graphics = new GraphicsDeviceManager(this);
            Graphics.PreferredBackBufferWidth = 1024;
            Graphics.PreferredBackBufferHeight = 768;
            Content.RootDirectory = "Content";
            Window.TextInput += (sender, e) =>
            {
                if (e.Key == Keys.Back)
                {
                    if (Input.Length > 0) Input = Input.Substring(0, Input.Length - 1);
                }
                else if (Library.FontConsoleNormal.Characters.Contains(e.Character))
                    Input += e.Character;
            };
        }

        /// <summary>
        /// What the player has typed. A change starts the suggestions at their first entry.
        /// </summary>
        public string Input
        {
            get { return input; }
            set
            {
                input = value;
                SelectedSuggestion = 0;
            }
        }

        /// <summary>
        /// While the input is empty, the recommended commands; else the available commands whose
        /// text contains the input, ignoring case.
        /// </summary>
        public List<Command> Suggestions
        {
            get
            {
                if (Input.Length == 0) return RecommendedCommands;
                return AvailableCommands.FindAll(c => c.TotalString.IndexOf(Input, StringComparison.OrdinalIgnoreCase) >= 0);
            }
        }

        public void MoveSelection(int by)
        {
            SelectedSuggestion = MathHelper.Clamp(SelectedSuggestion + by, 0, Math.Max(0, Suggestions.Count - 1));
        }

        /// <summary>
        /// Runs the highlighted suggestion. A recommendation is plain text, so it runs as the first
        /// available command whose text contains it; where none does, nothing runs.
        /// </summary>
        public void RunSelectedCommand()
        {
            List<Command> suggestions = Suggestions;
            if (suggestions.Count == 0) return;
            Command command = suggestions[SelectedSuggestion];
            if (Input.Length == 0)
                command = AvailableCommands.Find(c => c.TotalString.IndexOf(command.TotalString, StringComparison.OrdinalIgnoreCase) >= 0);
            if (command == null) return;
            Session.UseCommand(command);
            // "restore" may have replaced the session, so the commands come from the current one.
            Session.GetAvailableCommands(out AvailableCommands, out RecommendedCommands);
            Input = "";
        }

        /// <summary>
        /// Moves the console view by whole pages, from the first line to the last page.
        /// </summary>
        public void ScrollConsole(int pages)
        {
            ConsoleOutputCurrentLine = MathHelper.Clamp(ConsoleOutputCurrentLine + pages * ConsoleMaxLines, 0, Math.Max(0, Session.ConsoleTotalLines - ConsoleMaxLines));
        }

        /// <summary>
        /// Called after every write to the console. Unless nograying, all output before the
        /// current command turns grey; the view follows the newest lines.
        /// </summary>
        public void LinesAdded(bool nograying)
        {
            if (!nograying)
                GreyOutputUntil = PreviousConsoleTotalLines;
            PreviousConsoleTotalLines = Session.ConsoleTotalLines;
            ConsoleOutputCurrentLine = Math.Max(0, Session.ConsoleTotalLines - ConsoleMaxLines);
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            pixel = new Texture2D(GraphicsDevice, 1, 1);
            pixel.SetData(new[] { Color.White });
            Library.FontConsoleNormal = Content.Load<SpriteFont>("FontConsoleNormal");

            int width = Graphics.PreferredBackBufferWidth, height = Graphics.PreferredBackBufferHeight;
            int lineHeight = Library.FontConsoleNormal.LineSpacing;
            rectConsoleTop = new Rectangle(10, 10, width - 20, height - 260);
            rectConsoleTopInner = new Rectangle(rectConsoleTop.X + 8, rectConsoleTop.Y + 8, rectConsoleTop.Width - 16, rectConsoleTop.Height - 16);
            rectInput = new Rectangle(10, rectConsoleTop.Bottom + 10, width - 20, lineHeight + 10);
            rectSuggestions = new Rectangle(10, rectInput.Bottom + 10, width - 20, height - rectInput.Bottom - 20);
            ConsoleMaxLines = rectConsoleTopInner.Height / lineHeight;
            StartSession();
        }

        /// <summary>
        /// Starts a new session on the welcome screen, with an empty console and input line.
        /// </summary>
        public void StartSession()
        {
            Session = new Session();
            GreyOutputUntil = -1;
            PreviousConsoleTotalLines = 0;
            Session.EnterLocation(Session.Locations[LocationID.Splash]);
            Session.GetAvailableCommands(out AvailableCommands, out RecommendedCommands);
            Input = "";
        }

        protected override void Update(GameTime gameTime)
        {
            KeyboardState keyboard = Keyboard.GetState();
            if (Pressed(keyboard, Keys.Enter)) RunSelectedCommand();
            if (Pressed(keyboard, Keys.Up)) MoveSelection(-1);
            if (Pressed(keyboard, Keys.Down)) MoveSelection(1);
            if (Pressed(keyboard, Keys.PageUp)) ScrollConsole(-1);
            if (Pressed(keyboard, Keys.PageDown)) ScrollConsole(1);
            previousKeyboard = keyboard;
            base.Update(gameTime);
        }

        bool Pressed(KeyboardState keyboard, Keys key)
        {
            return keyboard.IsKeyDown(key) && previousKeyboard.IsKeyUp(key);
        }

        protected override void Draw(GameTime gameTime)
        {
            SpriteFont font = Library.FontConsoleNormal;
            int lineHeight = font.LineSpacing;
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin();

            spriteBatch.Draw(pixel, rectConsoleTop, Color.MidnightBlue);
            int lastLine = Math.Min(Session.ConsoleTotalLines, ConsoleOutputCurrentLine + ConsoleMaxLines);
            for (int i = ConsoleOutputCurrentLine; i < lastLine; i++)
                spriteBatch.DrawString(font, Session.ConsoleOutput[i], new Vector2(rectConsoleTopInner.X, rectConsoleTopInner.Y + (i - ConsoleOutputCurrentLine) * lineHeight), i < GreyOutputUntil ? Color.Gray : Color.White);

            spriteBatch.Draw(pixel, rectInput, Color.MidnightBlue);
            spriteBatch.DrawString(font, "> " + Input + "_", new Vector2(rectInput.X + 8, rectInput.Y + 5), Color.White);

            // The list scrolls so that the highlighted suggestion stays in sight.
            List<Command> suggestions = Suggestions;
            int visible = rectSuggestions.Height / lineHeight;
            int first = Math.Max(0, SelectedSuggestion - visible + 1);
            for (int i = first; i < Math.Min(suggestions.Count, first + visible); i++)
                spriteBatch.DrawString(font, suggestions[i].ToString(), new Vector2(rectSuggestions.X + 8, rectSuggestions.Y + (i - first) * lineHeight), i == SelectedSuggestion ? Color.Yellow : Color.LightGray);

            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
