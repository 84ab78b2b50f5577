/*
 * Flips a tile between its front and back faces when a flick gesture lands on it, and can also
 * report the new face to the webgame interface. Gestures that are not flicks, and objects that are
 * not TileData, are ignored. On a flip the sound plays first, then the face toggles, any adorner
 * is removed and the view is updated, and only after that is the webgame told.
 */
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Input
{
    class SwipeToFlipGestureInputBehaviour : SwipeGestureInputBehaviour
    {
        /// <summary>
        /// When true, each flip is also reported to the webgame interface, as long as one exists.
        /// The constructor defaults it to false.
        /// </summary>
        private readonly bool informWebgame;

        public SwipeToFlipGestureInputBehaviour(bool informWebgame = false)
        {
            this.informWebgame = informWebgame;
        }

		public override void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
			if (gesture.IsGestureFlick() && obj is TileData)
			{
				Game.InvokeObjectEventSound(SoundEnum.TileFlip, obj);

                // A tile showing Front becomes Back, and any other face value becomes Front.
                obj.AsTile.FaceShown = obj.AsTile.FaceShown == FaceEnum.Front
						   ? FaceEnum.Back
						   : FaceEnum.Front;

                Game.InvokeObjectEventAdornerRemove(obj);
                Game.InvokeObjectEventUpdate(obj.AsTile);

                if (informWebgame && Game.WebgameInterface != null)
                {
                    // The status is keyed by the tile's grid position, so the tile must be a
                    // GridTileData here, because the direct cast throws otherwise.
                    // HoverTowardFront is sent when the tile now shows its front, and
                    // HoverTowardBack otherwise.
                    Game.WebgameInterface.OnWebgameEventGameObjectStatus(
                        ((GridTileData)obj.AsTile).Position,
                        obj.AsTile.FaceShown == FaceEnum.Front
                        ? Webgames.Shared.ObjectStatusEnum.HoverTowardFront
                        : Webgames.Shared.ObjectStatusEnum.HoverTowardBack);
                }
			}
		}

        public override string Instruction
        {
            get { return Resources.ControlSwipeToFlip; }
        }
    }
}
