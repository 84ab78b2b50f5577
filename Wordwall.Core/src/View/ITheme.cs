/*
 * Theme contract giving the start-up visibility of tiles and of non-tile objects, plus four
 * numbered random trigger slots, each paired with an integer period.
 */
namespace MILATOR.Wordwall.Core.View
{
    public interface ITheme
    {
        bool IsNonTilesVisibleAtStart { get; }
        bool IsTilesVisibleAtStart { get; }

        RandomEnum RandomTrigger1 { get; }
        RandomEnum RandomTrigger2 { get; }
        RandomEnum RandomTrigger3 { get; }
        RandomEnum RandomTrigger4 { get; }

        int RandomPeriod1 { get; }
        int RandomPeriod2 { get; }
        int RandomPeriod3 { get; }
        int RandomPeriod4 { get; }
    }
}
