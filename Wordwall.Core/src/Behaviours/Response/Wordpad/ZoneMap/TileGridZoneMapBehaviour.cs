/*
 * Builds a grid of zones, one per tile, laid out row by row to match the columns and rows of the
 * first object panel. A first pass adds the zones and records them in a column-by-row array. A
 * second pass walks the tiles in the same order, links each zone to its up, down, left and right
 * neighbours, and creates its page by reflection from the page type given to the constructor.
 * JoypadAnswerZoneMapBehaviour overrides Build, calls this one first, and then adds its extra
 * zones.
 */
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Response.Wordpad.Interface.Pages;
using System;
using MILATOR.Wordwall.Core.Games;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.ZoneMap
{
    class TileGridZoneMapBehaviour : SilentBehaviour, IZoneMapBehaviour
    {
        private Type pageType;
        /// <summary>
        /// A value of 0 gives each zone a single Page. Any other count fills a Pages array with
        /// that many instances instead.
        /// </summary>
        private int pageVersions;

        /// <summary>
        /// pageType needs a constructor taking (tile, zone), or (tile, zone, int) when versions are
        /// used. Otherwise Activator.CreateInstance fails when Build runs.
        /// </summary>
        public TileGridZoneMapBehaviour(Type pageType, int pageVersions = 0)
        {
            this.pageType = pageType;
            this.pageVersions = pageVersions;
        }

        public virtual void Build()
        {
            // Only the first object panel is used, and it must implement IGridObjectPanel or this
            // cast throws.
            var gridPanel = (IGridObjectPanel)Game.ObjectPanels[0];
            // More tiles than Columns times Rows would step past the last row and throw
            // IndexOutOfRangeException.
            var zones = new Zone[gridPanel.Columns, gridPanel.Rows];

            int column = 0;
            int row = 0;

            Zone lastLeftZone = null;
            Zone zone;
            int columnCount;

            foreach (TileData tile in Game.ViewModel.Tiles)
            {
                // Zones start with a null page because each page constructor needs its zone, which
                // exists only after this call.
                zone = Game.ZoneMap.AddZone(null, tile);
                zones[column, row] = zone;

                columnCount = gridPanel.Columns;
                column++;
                // Cells fill left to right, then down. With 3 columns, the tile at index 4 lands
                // at column 1, row 1.
                if (column == columnCount)
                {
                    column = 0;
                    row++;
                }
            }

            // The position is reset so the second pass reaches the same cell for each tile as the
            // first.
            column = 0;
            row = 0;

            foreach (TileData tile in Game.ViewModel.Tiles)
            {
                Zone zoneCentre = zones[column, row];

                Zone zoneLeft = null;
                Zone zoneAbove = null;

                Zone zoneRight = null;
                Zone zoneBelow = null;

                // Edge cells get no link past the grid boundary, so navigation does not wrap.
                if (row > 0)
                {
                    zoneAbove = zones[column, row - 1];
                }

                // If the last row is only partly filled, the empty cells hold null and the null
                // checks below skip those links.
                if (row < gridPanel.Rows - 1)
                {
                    zoneBelow = zones[column, row + 1];
                }

                if (column > 0)
                {
                    zoneLeft = zones[column - 1, row];
                }

                if (column < gridPanel.Columns - 1)
                {
                    zoneRight = zones[column + 1, row];
                }

                if (zoneAbove != null)
                {
                    zoneCentre.LinkTo(zoneAbove, ZoneLinkEnum.Up);
                }

                if (zoneBelow != null)
                {
                    zoneCentre.LinkTo(zoneBelow, ZoneLinkEnum.Down);
                }

                if (zoneLeft != null)
                {
                    zoneCentre.LinkTo(zoneLeft, ZoneLinkEnum.Left);
                }

                if (zoneRight != null)
                {
                    zoneCentre.LinkTo(zoneRight, ZoneLinkEnum.Right);
                }

                // Versioned and single-page modes are exclusive: a zone gets either Pages or Page,
                // never both.
                if (pageVersions != 0)
                {
                    //using pages array
                    zoneCentre.Pages = new WordpadPage[pageVersions];
                    for (int i = 0; i < pageVersions; i++)
                    {
                        // The version index is passed as the third constructor argument. With
                        // pageVersions 4, a zone gets pages built with 0, 1, 2 and 3.
                        zoneCentre.Pages[i] = (WordpadPage)Activator.CreateInstance(pageType, tile, zoneCentre, i);
                    }
                }
                else
                {
                    //using page
                    zoneCentre.Page = (WordpadPage)Activator.CreateInstance(pageType, tile, zoneCentre);
                }

                columnCount = gridPanel.Columns;
                column++;
                if (column == columnCount)
                {
                    column = 0;
                    row++;
                }
            }
        }
    }
}
