/*
 * Shows one group-choice tile on a handset and highlights the player's stored answer for it. The
 * constructor keeps the tile and its position, and AddPageDependentUnits looks up the shared
 * dashboard unit before adding a grid content unit built from the tile's primary text (tags
 * stripped) and its images. Each redraw looks up the dashboard and group units again, draws the
 * player chip, and then draws a selection if the player has answered this tile. Left and Right
 * keys step to the previous or next item, and app reports are passed on as command polls.
 */
using System;
using MILATOR.Response.Wordpad.Device;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Units;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Helpers;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Group;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Joypad;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Pages.Group
{
    public class GroupWordpadInterfacePage : WordwallWordpadInterfacePage
    {
        private TileData tile;
        private int groupCount;
        /// <summary>
        /// Index into the player's Answers list; it picks out the answer that belongs to this tile.
        /// </summary>
        private int tileIndex;

        private DashboardWordpadInterfaceUnit dashboardUnit;
        /// <summary>
        /// Set in AddPageDependentUnits; it holds the grid unit that shows the tile's text and
        /// images.
        /// </summary>
        private GridContentWordpadInterfaceUnit contentUnit;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="tile"></param>
        /// <param name="tileIndex"></param>
        /// <param name="groupCount"></param>
        public GroupWordpadInterfacePage(TileData tile, int tileIndex, int groupCount)
        {
            this.tile = tile;
            this.tileIndex = tileIndex;
            this.groupCount = groupCount;
        }

        /// <summary>
        /// Implements AddPageDependentUnits().
        /// </summary>
        public override void AddPageDependentUnits()
        {
            // retrieve page interface
            this.dashboardUnit = (DashboardWordpadInterfaceUnit)this.FindPageIndependentUnit(typeof(DashboardWordpadInterfaceUnit));

            // add page interface
            this.AddDependentUnit(this.contentUnit = new GridContentWordpadInterfaceUnit(tile.PrimaryText.StripTags(), tile.PrimaryImage, tile.PrimaryWp2Image, null, 4, 14, 156, 64, false, false, true));
        }

        /// <summary>
        /// Implements ProcessAppReport().
        /// </summary>
        public override void ProcessAppReport(IWordpadGame game, WordpadDeviceNode node, int index)
        {
            (game as IWordwallWordpadGame).OnPlayerCommandPoll(node.WordpadPlayer, index);
        }

        /// <summary>
        /// Implements ProcessKeyPress().
        /// </summary>
        public override void ProcessKeyPress(IWordpadGame game, WordpadDeviceNode node, KeyEnum key)
        {
            // Only Left and Right are acted on; any other key is ignored.
            if (key == KeyEnum.Left) game.OnWordpadCommandPrevious(node.WordpadPlayer);
            if (key == KeyEnum.Right) game.OnWordpadCommandNext(node.WordpadPlayer);
        }

        /// <summary>
        /// Implements AddToRedrawPaintStream().
        /// </summary>
        protected override void AddToRedrawPaintStream(PaintStream paintStream, WordpadPlayer player, WordpadInterface parentInterface)
        {
            // Both units are fetched on every redraw rather than taken from fields. They are the
            // two types declared in ListRequiredInterfaceUnits.
            var dashboardUnit = (DashboardWordpadInterfaceUnit)this.FindPageIndependentUnit(typeof(DashboardWordpadInterfaceUnit));
            var groupUnit = (GroupWordpadInterfaceUnit)this.FindPageIndependentUnit(typeof(GroupWordpadInterfaceUnit));
            EditDashboardHelper.AddPlayerChip(paintStream, dashboardUnit, player);

            // if the student has voted, select the vote...
            if (player.Answers != null && (player.Answers.Count > this.tileIndex && player.Answers[tileIndex].HasValue))
            {
                // The guard above needs Answers to be non-null, long enough to reach tileIndex,
                // and to hold a value there. For example, with three answers and tileIndex 3
                // nothing is selected, and with tileIndex 1 holding 5, selection 5 is drawn.
                var answerId = player.Answers[tileIndex].Value;
                groupUnit.AddSelection(paintStream, answerId);
            }

            // Appended last so the chip and selection changes are shown in one redraw.
            paintStream.AddRedraw();
        }

        /// <summary>
        /// Implements ListRequiredInterfaceUnits().
        /// </summary>
        protected override Type[] ListRequiredInterfaceUnits()
        {
            // The page-independent units this page casts and uses when redrawing.
            return new Type[] { typeof(GroupWordpadInterfaceUnit), typeof(DashboardWordpadInterfaceUnit) };
        }

        /// <summary>
        /// Implements IsPackagingEnabled.
        /// </summary>
        public override bool IsPackagingEnabled
        {
            get { return true; }
        }
    }
}
