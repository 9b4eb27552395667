using Microsoft.Xna.Framework;

namespace ImprovedXnaGame
{
#if WINDOWS || LINUX
    /// <summary>
    /// The main class.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        private static void Main(string[] args)
        {
            using (ImprovedGame game = new ImprovedGame())
            {
                game.Run();
            }
        }
    }
#endif
}
