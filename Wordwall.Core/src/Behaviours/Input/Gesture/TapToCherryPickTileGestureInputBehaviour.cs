/*
 * Toggles whether a tapped feed tile is obscured and excludes it from conversion. It also keeps a
 * running count of picked items and shows that count as a temporary progress message.
 */
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Gesture
{
    internal class TapToCherryPickTileGestureInputBehaviour : SilentBehaviour, IGestureInputBehaviour
    {
        /// <summary>
        /// Starts at zero whatever the tiles' initial state. Revealing a tile adds one and
        /// obscuring subtracts one, so obscuring an already revealed tile first gives -1.
        /// </summary>
        private int count;

        public void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            // Taps on any object that is not a FeedTileData, and every non-tap gesture, are
            // ignored.
            if (gesture.Type == GestureEnum.Tap && obj is FeedTileData)
            {
                var item = (FeedTileData)obj;
                item.IsObscured = !item.IsObscured;
                item.ExcludeTileFromConversion();
                Game.InvokeObjectEventUpdate(item);

                // The count moves according to the state after the toggle: an unobscured tile
                // counts as picked.
                if (item.IsObscured)
                {
                    count--;
                }
                else
                {
                    count++;
                }

                Game.InvokeGameEventDisplayProgress(string.Format("{0} items picked", count), Games.DisplayProgressEnum.HighPriorityTemporary);
            }
        }

        public InputModeEnum Mode
        {
            get { return InputModeEnum.Undefined; }
        }

        public string Instruction
        {
            get { return null; }
        }
    }
}
