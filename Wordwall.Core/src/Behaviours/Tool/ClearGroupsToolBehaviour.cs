/*
 * Clears seating groups. The menu entry shows only while the first tile has a nonzero GroupSize,
 * and running it clears the grouping on each tile and sends an update event for each one.
 */
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Tool
{
    internal class ClearGroupsToolBehaviour : ToolBehaviour
    {
        public override MenuCommand MenuCommand => new MenuCommand(this, Resources.GameSeatingClearGroups, 
            () => GetGroupSize() != 0, () => true, 0);

        /// <summary>
        /// Only the first tile is checked, and an empty board gives 0. The cast assumes every tile
        /// is a SeatingGridTileData.
        /// </summary>
        private int GetGroupSize()
        {
            if (Game.ViewModel.Tiles.Count == 0)
                return 0;
            return ((SeatingGridTileData)Game.ViewModel.Tiles[0]).GroupSize;
        }

        public override void Run()
        {
            foreach (SeatingGridTileData tile in Game.ViewModel.Tiles)
            {
                tile.ClearGrouping();
                Game.InvokeObjectEventUpdate(tile);
            }
        }
    }
}
