/*
 * Command pairs a command word with an optional target object and builds its display text,
 * TotalString, once in the constructor. ToString, equality and hashing all use only that text.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ImprovedXnaGame
{
    public class Command
    {

        #region basic class elements

        public string CommandWord;

        public object CommandObject;

        public string TotalString;

        public override string ToString()
        {
            return TotalString;
        }

        public Command(string word, object target = null)
        {
            CommandWord = word;
            CommandObject = target;
            // For example, word "read" with a target whose ToString gives "spellbook" yields "read
            // spellbook". A null target yields just "read". Later edits to the public fields do
            // not rebuild this text.
            TotalString = CommandWord + (target != null ? " " + CommandObject.ToString() : "");
        }
        public override int GetHashCode()
        {
            return TotalString.GetHashCode();
        }
        public override bool Equals(object obj)
        {
            // Two commands whose texts match are equal even if their targets are different
            // objects.
            return (obj as Command) != null && (obj as Command).TotalString == this.TotalString;
        }

        #endregion
    }
}
