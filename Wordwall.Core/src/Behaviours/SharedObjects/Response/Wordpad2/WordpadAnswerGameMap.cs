/*
 * Records the answer status of each tile for each handset player. A tile with no recorded status
 * reads as Ready. GetStatus, SetStatus and ClearIncorrect each lock the outer dictionary, so calls
 * from different threads do not interleave. ClearIncorrect returns a player's wrong tiles to Ready
 * by deleting their entries. IsLockedOut checks a list of tiles through GetStatus.
 */
using System.Collections.Generic;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;

namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Wordpad2
{
    /// <summary>
    /// The answer state of each tile for each handset player. A tile a player has not answered
    /// is Ready.
    /// </summary>
    internal class WordpadAnswerGameMap
    {
        /// <summary>
        /// The outer key is the player and the inner key is the tile. A missing player and a
        /// missing tile both read as Ready.
        /// </summary>
        private readonly Dictionary<WordpadPlayer, Dictionary<TileData, AnswerStatusEnum>> map;

        public WordpadAnswerGameMap()
        {
            map = new Dictionary<WordpadPlayer, Dictionary<TileData, AnswerStatusEnum>>();
        }

        public AnswerStatusEnum GetStatus(WordpadPlayer player, TileData tile)
        {
            lock (map)
            {
                Dictionary<TileData, AnswerStatusEnum> tiles;
                AnswerStatusEnum status;
                if (map.TryGetValue(player, out tiles) && tiles.TryGetValue(tile, out status))
                {
                    return status;
                }
                return AnswerStatusEnum.Ready;
            }
        }

        public void SetStatus(AnswerStatusEnum status, WordpadPlayer player, TileData tile)
        {
            lock (map)
            {
                Dictionary<TileData, AnswerStatusEnum> tiles;
                if (!map.TryGetValue(player, out tiles))
                {
                    // A player's inner dictionary is created the first time a status is set for
                    // them.
                    tiles = new Dictionary<TileData, AnswerStatusEnum>();
                    map[player] = tiles;
                }
                tiles[tile] = status;
            }
        }

        /// <summary>
        /// Makes the tiles the player got wrong answerable again.
        /// </summary>
        public void ClearIncorrect(WordpadPlayer player)
        {
            lock (map)
            {
                Dictionary<TileData, AnswerStatusEnum> tiles;
                if (map.TryGetValue(player, out tiles))
                {
                    // The keys are collected first and removed afterwards, because removing
                    // entries while enumerating the dictionary would throw.
                    var incorrect = new List<TileData>();
                    foreach (var pair in tiles)
                    {
                        if (pair.Value == AnswerStatusEnum.Incorrect)
                        {
                            incorrect.Add(pair.Key);
                        }
                    }
                    foreach (var tile in incorrect)
                    {
                        tiles.Remove(tile);
                    }
                }
            }
        }

        /// <summary>
        /// True when the player has no tile left that is Ready to answer.
        /// </summary>
        public bool IsLockedOut(List<TileData> tiles, WordpadPlayer player)
        {
            // The lock is taken once per tile through GetStatus, not once for the whole scan, so
            // statuses can change between tiles. An empty list returns true.
            foreach (var tile in tiles)
            {
                if (GetStatus(player, tile) == AnswerStatusEnum.Ready)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
