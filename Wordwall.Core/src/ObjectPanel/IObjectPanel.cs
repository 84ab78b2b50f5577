using MILATOR.Wordwall.Core.Games;

namespace MILATOR.Wordwall.Core.ObjectPanel
{
    /// <summary>
    /// Gives access to the owning game, which end-of-game scoring and forced page changes rely on.
    /// </summary>
    public interface IObjectPanel // used for scoring method at game's end, and for forcePage messages
    {
        IWordwallGame Game { get; }
    }
}
