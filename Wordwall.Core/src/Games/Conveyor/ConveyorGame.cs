/*
 * Base for conveyor games that only registers the conveyor screenshot behaviour; each subclass
 * calls it before adding its panels, engine and input.
 */
using MILATOR.Wordwall.Core.Behaviours.Screenshot;

namespace MILATOR.Wordwall.Core.Games.Conveyor
{
    internal abstract class ConveyorGame : WordwallGame
    {
        protected override void InitializeBehaviours()
        {
            AddBehaviour(new ConveyorScreenshotBehaviour(), null);            
        }
    }
}
