/*
 * Reacts to tap gestures on tiles by passing the tile to the inherited FlipAndMove; the face given
 * to the constructor goes straight to the base class.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Input.Gesture
{
    using MILATOR.Wordwall.Core.ObjectDatas;
    using MILATOR.Wordwall.Core.ObjectDatas.Tile;
    using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
    using MILATOR.Wordwall.Core.View;

    internal class TapToFlipAndMoveGestureInputBehaviour : FlipAndMoveGestureInputBehaviour
    {
        public TapToFlipAndMoveGestureInputBehaviour(FaceEnum moveToNextTileThatShowsFace) : base(moveToNextTileThatShowsFace)
        { }

        public override void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            // Taps on objects that are not tiles, and all other gestures, are ignored.
            if (gesture.Type == GestureEnum.Tap && obj is TileData)
            {
                TileData tile = (TileData)obj;
                FlipAndMove(tile);
            }
        }
    }
}
