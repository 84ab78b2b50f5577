/*
 * Handset page where the player ranks a list of tiles. A rank unit built from the tiles draws the
 * list, and check changes are forwarded to the game as choices. Each update hint lists the tile
 * indices ranked so far. The page uses that count to pick the dashboard's submit label and colours
 * ranked rows green, other rows grey.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MILATOR.Response.Wordpad.Device;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Units;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Helpers;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Pages;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Pages.Rank
{
    public class RankWordpadInterfacePage : WordwallWordpadInterfacePage
    {
        private RankWordpadInterfaceUnit rankOrderUnit;
        private List<TileData> tiles;
        private DashboardWordpadInterfaceUnit dashboardUnit;
        

        public RankWordpadInterfacePage(List<TileData> tiles)
        {
            this.tiles = tiles;
        }

        public override void AddPageDependentUnits()
        {
            dashboardUnit = (DashboardWordpadInterfaceUnit)FindPageIndependentUnit( typeof(DashboardWordpadInterfaceUnit));

            // The rank unit gets the same tile list that the update loop walks, so list rows and
            // tile indices stay aligned.
            AddDependentUnit(rankOrderUnit = new RankWordpadInterfaceUnit(tiles));
        }

        protected override void AddToRedrawPaintStream(PaintStream paintStream, Response.Wordpad.Game.WordpadPlayer player, WordpadInterface parentInterface)
        {
            EditDashboardHelper.AddPlayerChip(paintStream, dashboardUnit, player);
            // Index 0 of the submit label arrays is the label shown before any tile is ranked.
            EditDashboardHelper.AddChangeLeftText(paintStream, dashboardUnit, rankOrderUnit.RankSubmitStream[0], rankOrderUnit.RankSubmitWidth[0], false);
            paintStream.AddRedraw();
        }

        protected override Type[] ListRequiredInterfaceUnits()
        {
            return new[] { typeof(DashboardWordpadInterfaceUnit) };
        }

        public override void ProcessKeyPress(IWordpadGame game, WordpadDeviceNode node, KeyEnum key)
        {
            if (key == KeyEnum.RightSpecial)
            {
                ((IWordwallWordpadGame)game).OnPlayerCommandSelect(node.WordpadPlayer, SelectEnum.Restart);
            }
        }

        /// <summary>
        /// The whole check array and the selected row are passed through unchanged; the game
        /// decides what they mean.
        /// </summary>
        public override void ProcessListChecks(IWordpadGame game, WordpadDeviceNode node, bool[] isChecked, int selectedIndex)
        {
            ((IWordwallWordpadGame)game).OnPlayerCommandSubmitChoices(node.WordpadPlayer, isChecked, selectedIndex);
        }

        /// <summary>
        /// The hint must be a non-empty List&lt;int?&gt; of ranked tile indices, otherwise an
        /// ArgumentException is thrown. Its count selects the submit label: after two tiles are
        /// ranked, entry [2] of RankSubmitStream and RankSubmitWidth is used.
        /// </summary>
        protected override void AddToUpdatePaintStream(PaintStream paintStream, Response.Wordpad.Game.WordpadPlayer player, WordpadInterface parentInterface, object hint)
        {
            var rankList = hint as List<int?>;
            if (rankList == null || rankList.Count == 0)
            {
                throw new ArgumentException("hint was not of expected type");
            }
            EditDashboardHelper.AddChangeLeftText(paintStream, dashboardUnit, rankOrderUnit.RankSubmitStream[rankList.Count], rankOrderUnit.RankSubmitWidth[rankList.Count], true);

            paintStream.BeginListMap();
            int i = 0;
            // One list-map entry per tile, in tile order. For three tiles and a hint of {2}, the
            // rows come out grey, grey, green.
            foreach (var tile in tiles)
            {
                if (rankList.Contains(i))
                {
                    paintStream.AddListMap(1, ColourEnum.Green, ColourEnum.White);
                }
                else
                {
                    paintStream.AddListMap(1, ColourEnum.DarkGrey, ColourEnum.BrightWhite);
                }
                i++;
            }
            paintStream.EndListMap();
        }
    }
}
