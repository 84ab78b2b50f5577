/*
 * Handset page for one opinion question. It shows the tile's text and images above the shared
 * opinion scale. It turns horizontal grid moves into scale submissions and the right special key
 * into a restart. On redraw it puts the scale back on the answer the player already gave for this
 * tile.
 */
using System;
using MILATOR.Response.Wordpad.Device;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Units;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Helpers;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Pages;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Joypad;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Opinion;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Pages.Opinion
{
    public class OpinionWordpadInterfacePage : WordwallWordpadInterfacePage
    {
        private TileData tile;
        private int scaleDivisions;
        private DashboardWordpadInterfaceUnit specialButtons;
        private GridContentWordpadInterfaceUnit contentUnit;

        public override bool IsPackagingEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// Position of this page's tile in the player's answer list; the redraw reads that answer
        /// from this index.
        /// </summary>
        public int TileIndex
        {
            get;
            private set;
        }     

		public OpinionWordpadInterfacePage(TileData tile, int tileIndex, int scaleDivisions)
            : base()
        {
            this.tile = tile;
            TileIndex = tileIndex;
            this.scaleDivisions = scaleDivisions;
        }

        public override void AddPageDependentUnits()
        {
            specialButtons = (DashboardWordpadInterfaceUnit)FindPageIndependentUnit(typeof(DashboardWordpadInterfaceUnit));

            // The content area is pinned to y 14 with height 64, leaving room below for the scale.
            // Markup tags are stripped from the tile text first.
            AddDependentUnit(contentUnit = new GridContentWordpadInterfaceUnit(tile.PrimaryText.StripTags(), tile.PrimaryImage, tile.PrimaryWp2Image, null, WordpadInterface.ContentX, 14, WordpadInterface.ContentWidth, 64, false, false, true));
        }

        /// <summary>
        /// Only horizontal grid positions count, because the scale is a single row. The position is
        /// the scale index, passed as the chosen value.
        /// </summary>
        public override void ProcessGridPosition(IWordpadGame game, WordpadDeviceNode node, int position, bool isVertical)
        {
            if (isVertical == false)
            {
                ((IWordwallWordpadGame)game).OnPlayerCommandSubmitScale(node.WordpadPlayer, position);
            }
        }

        /// <summary>
        /// RightSpecial is the dashboard's restart key; the page ignores every other key.
        /// </summary>
        public override void ProcessKeyPress(IWordpadGame game, WordpadDeviceNode node, KeyEnum key)
        {
            if (key == KeyEnum.RightSpecial)
            {
                ((IWordwallWordpadGame)game).OnPlayerCommandSelect(node.WordpadPlayer, SelectEnum.Restart);
            }
        }

        /// <summary>
        /// Redraws the player chip, restores any earlier answer on the scale, then closes with a
        /// redraw command.
        /// </summary>
        protected override void AddToRedrawPaintStream(PaintStream paintStream, Response.Wordpad.Game.WordpadPlayer player, WordpadInterface parentInterface)
        {
            var specialButton = (DashboardWordpadInterfaceUnit)FindPageIndependentUnit(typeof(DashboardWordpadInterfaceUnit));
            EditDashboardHelper.AddPlayerChip(paintStream, specialButton, player);

            var action = (OpinionWordpadInterfaceUnit)FindPageIndependentUnit(typeof(OpinionWordpadInterfaceUnit));
            // The answer list can be null or shorter than TileIndex + 1 when this tile was never
            // answered. In either case no selection is painted.
            if (player.Answers != null && player.Answers.Count > TileIndex)
            {
                // An entry can be null. For example, with Answers = [2, null] and TileIndex 1
                // nothing is painted, while TileIndex 0 moves the scale to index 2.
                int? selectedIndex = (int?)player.Answers[TileIndex];
                if (selectedIndex != null)
                {
                    int index = (int)player.Answers[TileIndex];
                    action.AddSelection(paintStream, index);
                }
            }

            paintStream.AddRedraw();
        }

        protected override Type[] ListRequiredInterfaceUnits()
        {
            // The page needs both shared units, since it looks them up by type and casts without a
            // null check.
            return new[] { typeof(OpinionWordpadInterfaceUnit), typeof(DashboardWordpadInterfaceUnit) };
        }
    }
}
