/*
 * Play as 0 or Silent as 1, passed with the panel appear and flip events.
 */
namespace MILATOR.Wordwall.Core.View
{
    public enum PlaySoundEnum
    {
        Play,
        Silent,
    }
}
