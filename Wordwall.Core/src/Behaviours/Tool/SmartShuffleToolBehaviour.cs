using System.Collections.Generic;
using System.Linq;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;

namespace MILATOR.Wordwall.Core.Behaviours.Tool
{
    /// <summary>
    /// A smarter shuffle toolbehaviour. Will attempt to shuffle a pretty random board. But cannot do so if too many pieces are locked.
    /// </summary>
    internal class SmartShuffleToolBehaviour : ShuffleToolBehaviour
    {
        /// <summary>
        /// Tries up to 50 random pairs and performs at most one swap.
        /// </summary>
        protected override bool RandomTileSwap()
        {
            for (int attempt = 0; attempt < 50; attempt++)
            {
                // Next's upper bound is exclusive, so the modulo never changes the index.
                int pos1Index = random.Next(0, shuffleTiles.Count) % shuffleTiles.Count;
                int pos2Index = random.Next(0, shuffleTiles.Count) % shuffleTiles.Count;

                //attempt to move it to a new position. 
                if (pos1Index == pos2Index)
                {
                    // Offset of 1 to count-2 moves pos2 away from pos1; with 2 tiles the offset is
                    // always 1.
                    pos2Index = (pos1Index + random.Next(1, shuffleTiles.Count - 1)) % shuffleTiles.Count;
                }

                var tile1 = shuffleTiles[pos1Index];
                var tile2 = shuffleTiles[pos2Index];

                //do not swap tiles with themselves!!
                if (tile1 == tile2) { continue; }

                // At least one tile of the pair must be correct, so each swap moves a correctly
                // placed tile out of place.
                if (!IsCorrect(tile1) && !IsCorrect(tile2))
                {
                    //shuffling cant happen without one tile swapping out a non-excluded tile
                    continue;
                }

                tile1.Swap(tile2);
                return true; //end process after first successful swap
            }
            //after many failures, give up, return false for main behaviour to handle the failure
            return false;
        }

        /// <summary>
        /// Tiles that are not markable never count as correct.
        /// </summary>
        private bool IsCorrect(TileData tile)
        {
            if (tile as IMarkableTileData != null)
            {
                IMarkableTileData markableTile = (IMarkableTileData)tile;
                return markableTile.IsCorrect;
            }
            return false;
        }

        /// <summary>
        /// Tries one swap per tile on the given list using a fresh instance.
        /// </summary>
        public static void RandomTileSwap(List<TileData> tiles)
        {
            SmartShuffleToolBehaviour behaviour = new SmartShuffleToolBehaviour();
            behaviour.shuffleTiles = tiles;
            for (int i = 0; i < tiles.Count; i++)
            {
                behaviour.RandomTileSwap();
            }
        }
    }
}
