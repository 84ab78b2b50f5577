/*
 * A hold gesture on a tile removes that feed tile from play. It drops the tile's adorner, and
 * clears keyboard focus and zooms out if the tile had focus. It then takes the tile out of the
 * view model, raises the destroy event, disables the tile's feed item, and hands the tile to the
 * tile destroyer. Every other gesture, and a gesture on any non-tile object, is ignored.
 */
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Feed;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Gesture
{
    internal class HoldToDestroyFeedTileGestureInputBehaviour : SilentBehaviour, IGestureInputBehaviour
    {
        /// <summary>
        /// Given each tile only after it has left the view model and its feed item has been
        /// disabled.
        /// </summary>
        private FeedTileDestroyer tileDestroyer;

        private IFeedItemSubmitInterface log;

        public HoldToDestroyFeedTileGestureInputBehaviour(FeedTileDestroyer tileDestroyer, IFeedItemSubmitInterface log)
        {
            this.tileDestroyer = tileDestroyer;
            this.log = log;
        }

        /// <summary>
        /// Called when the user gestures on a tile. A hold gesture destroys the tile and disables its feed item
        /// </summary>
        /// <param name="obj">Object that has been interacted with</param>
        /// <param name="gesture">User gesture</param>
        public void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            // On Hold, destroy tile
            if (gesture.Type == GestureEnum.Hold && obj is TileData)
            {
                Game.InvokeObjectEventAdornerRemove(obj);
                // Focus is cleared so that a removed tile does not keep keyboard focus or the
                // zoom.
                if (Game.KeyboardFocusObject == obj)
                {
                    Game.SetKeyboardFocus(null);
                    Game.ZoomOut();
                }

                // The tile leaves the tile list before the destroy event is raised.
                Game.ViewModel.Tiles.Remove((TileData)obj);
                Game.InvokeObjectEventObjectDestroy((TileData)obj);
                ((FeedTileData)obj).FeedItem.IsDisabled = true;
                // Only feed tiles are supported: the cast on the line above throws for other
                // tiles.
                tileDestroyer.PostTileDestroy((TileData)obj);
            }
        }

        public InputModeEnum Mode
        {
            get
            {
                return InputModeEnum.Undefined;
            }
        }

        public string Instruction
        {
            get { return Resources.ControlHoldToEliminate; }
        }
    }
}
