/*
 * Lists message box outcomes; OK equals zero, so it is the default value.
 */
namespace Auxiliary
{
    public enum MessageBoxResult { OK, Cancel, Yes, No, Awaiting }
}
