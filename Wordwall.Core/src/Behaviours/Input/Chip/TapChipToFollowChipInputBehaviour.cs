/*
 * Turns a tap on a player's chip into a zoom that keeps following the chip as it moves; a tap with
 * no container zooms out instead. Mode is Undefined, and the instruction text comes from
 * resources.
 */
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Chip
{
    internal class TapChipToFollowChipInputBehaviour : SilentBehaviour, IChipInputBehaviour
    {
        public void OnChipCommandMouseGesture(Player player, ObjectData container, GestureEnum gesture)
        {
            // A null container zooms out. The gesture value is not consulted in either case.
            if (container == null)
            {
                Game.ZoomOut();
                return;
            }
            Game.ZoomToPlayer(player, ChipZoomEnum.FollowWhenChipMoves);
        }

        public string Instruction
        {
            get { return Resources.ControlTapChipToFollow; }
        }

        public InputModeEnum Mode
        {
            get { return InputModeEnum.Undefined; }
        }
    }
}
