/*
 * Player modes, where None is 0, so an unset mode reads as None.
 */
namespace MILATOR.Wordwall.Core.Registers
{
    public enum PlayerModeEnum
    {
        None,
        Wordpad,
        Webgame,
        Webfeed,
    }
}
