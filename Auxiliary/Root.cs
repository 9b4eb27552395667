using Cother;
using ImprovedXnaGame;

namespace Auxiliary
{
    /// <summary>
    /// The settings of the running game that its commands change.
    /// </summary>
    public static class Root
    {
        public static bool IsFullscreen
        {
            get { return ImprovedGame.Main.Graphics.IsFullScreen; }
            set
            {
                ImprovedGame.Main.Graphics.IsFullScreen = value;
                ImprovedGame.Main.Graphics.ApplyChanges();
            }
        }

        /// <summary>
        /// Writes the game's SavedSession to disk; false when that fails.
        /// </summary>
        public static bool SaveSettings()
        {
            return ApplicationSettingsManagement.SaveSettings(ImprovedGame.Main);
        }
    }
}
