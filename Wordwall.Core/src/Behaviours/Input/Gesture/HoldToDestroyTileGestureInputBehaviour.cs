/*
 * Removes a tile from the board when it is held. Its adorner is cleared, and keyboard focus and
 * zoom are dropped if it had focus. It is then taken out of the view model's tile list and a
 * destroy event is raised. Holds on non-tile objects and all other gestures are ignored.
 */
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Gesture
{
    /// <summary>
    /// An input behaviour for use with modes in which hold destroys tile
    /// </summary>
    internal class HoldToDestroyTileGestureInputBehaviour : SilentBehaviour, IGestureInputBehaviour
    {
        public void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            if (gesture.Type == GestureEnum.Hold && obj is TileData)
            {
                Game.InvokeObjectEventAdornerRemove(obj);

                if (Game.KeyboardFocusObject == obj)
                {
                    Game.SetKeyboardFocus(null);
                    Game.ZoomOut();
                }

                Game.ViewModel.Tiles.Remove((TileData)obj);
                Game.InvokeObjectEventObjectDestroy((TileData)obj);
            }
        }

        /// <summary>
        /// Undefined, unlike the Normal mode reported by the swipe-based behaviours.
        /// </summary>
        public InputModeEnum Mode
        {
            get { return InputModeEnum.Undefined; }
        }

        public string Instruction
        {
            get { return Resources.ControlHoldToEliminate; }
        }
    }
}
