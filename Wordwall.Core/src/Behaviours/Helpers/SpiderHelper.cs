/*
 * Helpers for the spider game's tile tree that find, remove and create tiles through the game's
 * ViewModel and object events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;

namespace MILATOR.Wordwall.Core.Behaviours.Helpers
{
    static class SpiderHelper
    {
        /// <summary>
        /// True if any tile has the Add circular shape.
        /// </summary>
        public static bool HasAddTile(WordwallGame game)
        {
            return game.ViewModel.Tiles.Any(
                delegate(TileData t)
                    {
                        return t.CircularTileType == ObjectDatas.CircularTileShapeEnum.Add;
                    });
        }

        public static SpiderTileData RemoveAddTile(WordwallGame game)
        {
            // Cast is lazy, so only tiles reached before the first Add tile must be
            // SpiderTileData; a tile of another type met earlier throws. When no Add tile exists,
            // this returns null and nothing changes.
            SpiderTileData tile = game.ViewModel.Tiles.Cast<SpiderTileData>().FirstOrDefault(
                delegate(SpiderTileData t)
                    {
                        return t.CircularTileType == ObjectDatas.CircularTileShapeEnum.Add;
                    });
            if (tile != null)
            {
                // The tile leaves both the flat tile list and its parent's children, and its spoke
                // leaves the spoke list; each removal raises a destroy event.
                game.ViewModel.Tiles.Remove(tile);
                tile.Parent.Children.Remove(tile);
                game.InvokeObjectEventObjectDestroy(tile);

                game.ViewModel.Spokes.Remove(tile.SpokeData);
                game.InvokeObjectEventObjectDestroy(tile.SpokeData);
            }

            return tile;
        }

        public static void AddAddTile(WordwallGame game, SpiderTileData parent)
        {
            // The child index is the parent's child count before adding, so the tile goes last: a
            // parent with two children gives index 2. The level is the parent's plus one.
            SpiderTileData tile = new SpiderTileData(parent, parent.Level + 1, parent.Children.Count);
            game.ViewModel.Tiles.Add(tile);
            parent.Children.Add(tile);
            game.InvokeObjectEventTileCreate(tile);
        }
    }
}
