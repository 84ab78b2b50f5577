/*
 * Records which tiles have been buzzed and how many of those buzzes were correct, until Reset
 * clears both.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;

namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response
{
    internal class BuzzTracker
    {
        private readonly List<TileData> buzzedTiles;

        public BuzzTracker()
        {
            this.buzzedTiles = new List<TileData>();
        }

        public int CorrectBuzzes { get; private set; }

        /// <summary>
        /// Duplicates are not filtered: buzzing the same tile twice adds it twice, and each correct
        /// call adds one to CorrectBuzzes.
        /// </summary>
        public void TrackBuzz(TileData tile, bool isCorrect)
        {
            if (isCorrect)
            {
                CorrectBuzzes++;
            }
            this.buzzedTiles.Add(tile);
        }

        /// <summary>
        /// Answers whether the tile was buzzed at all, correctly or not.
        /// </summary>
        public bool HasBuzzed(TileData tile)
        {
            return this.buzzedTiles.Contains(tile);
        }

        public void Reset()
        {
            this.buzzedTiles.Clear();
            CorrectBuzzes = 0;
        }
    }
}
