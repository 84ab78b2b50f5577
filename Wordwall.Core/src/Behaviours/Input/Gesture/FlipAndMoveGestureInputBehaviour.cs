/*
 * Flips a tile to its other face, then raises sound, adorner-removal and update events for it. It
 * then zooms to a tile chosen by scanning the tile list for a face given at construction.
 * Subclasses decide which gesture triggers FlipAndMove.
 */
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Gesture
{
    internal abstract class FlipAndMoveGestureInputBehaviour : SwipeGestureInputBehaviour
    {
        private readonly FaceEnum moveToNextTileThatShowsFace;
        protected FlipAndMoveGestureInputBehaviour(FaceEnum moveToNextTileThatShowsFace)
        {
            this.moveToNextTileThatShowsFace = moveToNextTileThatShowsFace;
        }
        protected void FlipAndMove(TileData tile)
        {
            Game.InvokeObjectEventSound(SoundEnum.TileFlip, tile);
            tile.FaceShown = tile.FaceShown == FaceEnum.Front ? FaceEnum.Back : FaceEnum.Front;
            Game.InvokeObjectEventAdornerRemove(tile);
            Game.InvokeObjectEventUpdate(tile);
            // FindLastIndex gives the last tile not showing the target face, or -1. For Front the
            // index is stepped one past it: faces [Back, Back, Front, Front] give 1, then 2. For
            // Back the same list gives 3 with no step. With a non-empty list and no match, Front
            // turns -1 into 0, while Back keeps -1 and skips zooming.
            var index = Game.ViewModel.Tiles.FindLastIndex(t => t.FaceShown != this.moveToNextTileThatShowsFace);
            if (index < Game.ViewModel.Tiles.Count - 1 && this.moveToNextTileThatShowsFace == FaceEnum.Front)
            {
                index++;
            }
            if (index != -1)
            {
                var tileData = Game.ViewModel.Tiles[index];
                if (Game.ZoomObject != tileData)
                {
                    Game.ZoomToObject(tileData);
                }
            }
        }
        public override string Instruction
        {
            get
            {
                return Resources.ControlSwipeToFlip;
            }
        }
    }
}
