/*
 * Runs the inherited flip-and-move on a tile when GestureHelper reports the gesture as a flick;
 * other gestures and non-tile objects are ignored. The constructor only passes on to the base
 * class the face that decides the zoom target.
 */
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Gesture
{
    internal class SwipeToFlipAndMoveGestureInputBehaviour : FlipAndMoveGestureInputBehaviour
    {
        public SwipeToFlipAndMoveGestureInputBehaviour(FaceEnum moveToNextTileThatShowsFace) : base(moveToNextTileThatShowsFace) { }

        public override void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            if (GestureHelper.IsGestureFlick(gesture) && obj is TileData)
            {
                var tileData = (TileData)obj;
                FlipAndMove(tileData);
            }
        }
    }
}
