/*
 * Base setup for match games: registers hover highlighting and tap-to-zoom on tiles as defaults
 * that subclasses build on.
 */
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Tool;

namespace MILATOR.Wordwall.Core.Games.Match
{
    internal abstract class MatchGame : WordwallGame
    {
        protected MatchGame()
        {
        }

        protected override void InitializeBehaviours()
        {
            // Note: Defaults
            AddBehaviour(new HoverToHighlightGestureInputBehaviour());

            AddBehaviour(new TapToZoomGestureInputBehaviour(TypeOfObjectEnum.Tile));
        }
    }
}
