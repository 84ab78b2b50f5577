/*
 * Base for the check games: it registers the check object panel, tap-to-zoom on check objects and
 * grouped zoom. Each subclass gets these by calling this method before it adds its own behaviours.
 */
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Zoom;

namespace MILATOR.Wordwall.Core.Games.Check
{
    internal abstract class CheckGame : WordwallGame
    {
        protected CheckGame()
        {
        }

        protected override void InitializeBehaviours()
        {
            AddBehaviour(new CheckObjectPanelBehaviour(), null);
            AddBehaviour(new TapToZoomGestureInputBehaviour(TypeOfObjectEnum.Check), null);
            AddBehaviour(new GroupedZoomBehaviour(), null);
        }
    }
}
