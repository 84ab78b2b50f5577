/*
 * Before a screenshot, sets the first conveyor's offset to 1.5, sends an update for that conveyor,
 * and re-arranges panels with instant animation so the new position is applied at once.
 */
using MILATOR.Wordwall.Core.Behaviours.CustomToolbar;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Screenshot
{
    class ConveyorScreenshotBehaviour : SilentBehaviour, IScreenshotBehaviour
    {
        public void PrepareForScreenshot()
        {
            var conveyor = Game.ViewModel.Conveyors[0];
            conveyor.Offset = 1.5;

            // The object update comes before the arrange, so panels are arranged with the new
            // offset.
            Game.InvokeObjectEventUpdate(conveyor);
            Game.InvokePanelEventArrange(AnimationEnum.Instant);
        }
    }
}
