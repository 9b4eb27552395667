using Microsoft.Xna.Framework.Graphics;

namespace Auxiliary
{
    /// <summary>
    /// Content shared by the whole game, loaded once in ImprovedGame.LoadContent.
    /// </summary>
    public static class Library
    {
        public static SpriteFont FontConsoleNormal;
    }
}
