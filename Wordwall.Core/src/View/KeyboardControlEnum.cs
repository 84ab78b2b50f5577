/*
 * Keyboard editing controls, numbered from CursorLeft as 0 to Enter as 6.
 */
namespace MILATOR.Wordwall.Core.View
{
    public enum KeyboardControlEnum
    {
        CursorLeft,
        CursorRight,
        Delete,
        Home,
        End,
        Backspace,
        Enter,
    }
}
