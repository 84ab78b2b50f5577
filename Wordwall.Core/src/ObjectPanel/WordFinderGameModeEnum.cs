/*
 * Word finder game modes, where Countdown is 0 and therefore the default.
 */
namespace MILATOR.Wordwall.Core.ObjectPanel
{
    public enum WordFinderGameModeEnum
    {
        Countdown,
        Boggle,
    }
}
