/*
 * Lists two tap keyboard layouts: letters and numbers.
 */
namespace MILATOR.Response.Webgame.Interface
{
    public enum TapKeyboardEnum
    {
        Letters,
        Numbers,
    }
}
