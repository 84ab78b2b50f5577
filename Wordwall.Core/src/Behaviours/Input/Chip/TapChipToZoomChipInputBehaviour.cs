/*
 * Turns a tap on a player's chip into a single zoom on that player that does not follow later
 * moves. If the chip has no container, or its container is a ChipBayData, the view zooms out
 * instead. Mode is Undefined, and the instruction text comes from resources.
 */
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Chip
{
    internal class TapChipToZoomChipInputBehaviour : SilentBehaviour, IChipInputBehaviour
    {
        public void OnChipCommandMouseGesture(Player player, ObjectData container, GestureEnum gesture)
        {
            // Null is tested first. The is test would also be false for null, so either order
            // sends it to ZoomOut.
            if (container == null || container is ChipBayData)
            {
                Game.ZoomOut();
                return;
            }
            Game.ZoomToPlayer(player, ChipZoomEnum.DontFollow);
        }

        public string Instruction
        {
            get { return Resources.ControlTapChipToZoom; }
        }

        public InputModeEnum Mode
        {
            get { return InputModeEnum.Undefined; }
        }
    }
}
