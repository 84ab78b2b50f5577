/*
 * Word finder panel contract that selects the Countdown or Boggle game mode.
 */
namespace MILATOR.Wordwall.Core.ObjectPanel
{
    public interface IWordFinderObjectPanel : IObjectPanel
    {
        WordFinderGameModeEnum GameMode { get; set; }
    }
}
