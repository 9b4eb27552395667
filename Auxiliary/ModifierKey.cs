/*
 * Names the Ctrl, Shift, Alt and Windows modifiers; Ctrl is the zero default.
 */
namespace Auxiliary
{
    public enum ModifierKey { Ctrl, Shift, Alt, Windows }
}
