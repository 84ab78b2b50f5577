/*
 * Renders one tile of a zone grid on a handset page and turns the handset's direction keys into
 * navigation commands. AddPageDependentUnits builds the per-page units: grid lines whose side and
 * corner stubs follow the zone's links, and the tile's text and images inside the central cell. On
 * redraw, the page hides the cursor for each direction with no linked zone, adds the player chip
 * to the shared dashboard, and then asks for a redraw. The redraw casts what
 * FindPageIndependentUnit returns straight to the cursor and dashboard types, so both must be
 * present, as ListRequiredInterfaceUnits declares. Key presses are forwarded to a game that must
 * implement IWordwallWordpadGame.
 */
using MILATOR.Response.Wordpad.Device;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Image;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Helpers;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Joypad;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Pages.Joypad
{
    public class JoypadWordpadInterfacePage : WordwallWordpadInterfacePage
    {
        /// <summary>
        /// X1..X4 and Y1..Y4 cut the page into a 3×3 grid. The central cell runs from (20,20) to
        /// (140,88), and the outer bands, such as 0–20 on the left or 88–108 below, hold the
        /// neighbour stubs.
        /// </summary>
        public const int GridX1 = 0;
        public const int GridX2 = 20;
        public const int GridX3 = 140;
        public const int GridX4 = 159;
        public const int GridY1 = 0;
        public const int GridY2 = 20;
        public const int GridY3 = 88;
        public const int GridY4 = 108;

        /// <summary>
        /// Both fields are set once in the constructor and read on every build and redraw, so
        /// neither may be null.
        /// </summary>
        private Zone zone;
        private TileData tile;


        public JoypadWordpadInterfacePage(TileData tile, Zone zone)
        {
            this.zone = zone;
            this.tile = tile;
        }


        public override void AddPageDependentUnits()
        {
            // A side stub appears when that side is linked. A corner appears when either ordering
            // of its two directions is linked, for example top-left for Left then Up or for Up
            // then Left.
            AddDependentUnit(new GridLinesWordpadInterfaceUnit(
                zone.IsLinkedZone(ZoneLinkEnum.Left),
                zone.IsLinkedZone(ZoneLinkEnum.Up),
                zone.IsLinkedZone(ZoneLinkEnum.Right),
                zone.IsLinkedZone(ZoneLinkEnum.Down),
                zone.IsLinkedZone(ZoneLinkEnum.Left, ZoneLinkEnum.Up) || zone.IsLinkedZone(ZoneLinkEnum.Up, ZoneLinkEnum.Left),
                zone.IsLinkedZone(ZoneLinkEnum.Up, ZoneLinkEnum.Right) || zone.IsLinkedZone(ZoneLinkEnum.Right, ZoneLinkEnum.Up),
                zone.IsLinkedZone(ZoneLinkEnum.Down, ZoneLinkEnum.Left) || zone.IsLinkedZone(ZoneLinkEnum.Left, ZoneLinkEnum.Down),
                zone.IsLinkedZone(ZoneLinkEnum.Right, ZoneLinkEnum.Down) || zone.IsLinkedZone(ZoneLinkEnum.Down, ZoneLinkEnum.Right),
                GridX1, GridY1, GridX2, GridY2, GridX3, GridY3, GridX4, GridY4));
            // The content is confined to the same central cell that the grid lines frame,
            // (GridX2,GridY2) to (GridX3,GridY3).
            AddDependentUnit(new GridContentWordpadInterfaceUnit(
                tile.PrimaryText,
                tile.PrimaryImage,
                tile.PrimaryWp2Image,
                null,
                GridX2, GridY2, GridX3, GridY3, false, false, true));
        }


        protected override void AddToRedrawPaintStream(PaintStream paintStream, WordpadPlayer player, WordpadInterface parentInterface)
        {
            // If a different unit type were registered here, the cast would throw an
            // InvalidCastException.
            GridCursorsWordpadInterfaceUnit cursors = (GridCursorsWordpadInterfaceUnit)FindPageIndependentUnit(typeof(GridCursorsWordpadInterfaceUnit));

            // Only directions without a linked zone are hidden. The four property names must match
            // those on GridCursorsWordpadInterfaceUnit.
            if (!zone.IsLinkedZone(ZoneLinkEnum.Up))
                paintStream.AddChangeVisibility(cursors.UpCursor, false, false);

            if (!zone.IsLinkedZone(ZoneLinkEnum.Down))
                paintStream.AddChangeVisibility(cursors.DownCursor, false, false);

            if (!zone.IsLinkedZone(ZoneLinkEnum.Left))
                paintStream.AddChangeVisibility(cursors.LeftCursor, false, false);

            if (!zone.IsLinkedZone(ZoneLinkEnum.Right))
                paintStream.AddChangeVisibility(cursors.RightCursor, false, false);


            // The player chip is added through the shared dashboard, which also has to be a
            // required unit.
            DashboardWordpadInterfaceUnit dashboard = (DashboardWordpadInterfaceUnit)FindPageIndependentUnit(typeof(DashboardWordpadInterfaceUnit));
            EditDashboardHelper.AddPlayerChip(paintStream, dashboard, player);

            // The redraw is queued after the visibility changes and the chip, so it follows them
            // in the stream.
            paintStream.AddRedraw();
        }


        protected override System.Type[] ListRequiredInterfaceUnits()
        {
            return new System.Type[] { typeof(GridCursorsWordpadInterfaceUnit), typeof(DashboardWordpadInterfaceUnit) };
        }


        /// <summary>
        /// The game is cast without a check, so a game that does not implement IWordwallWordpadGame
        /// throws here. Keys with no case below are ignored.
        /// </summary>
        public override void ProcessKeyPress(Response.Wordpad.Game.IWordpadGame game, WordpadDeviceNode node, KeyEnum key)
        {
            switch (key)
            {
                // Return navigates Up, which matches GridCursorsWordpadInterfaceUnit, where Return
                // lights and emulates the up cursor.
                case KeyEnum.Return:
                    ((IWordwallWordpadGame)game).OnPlayerCommandNavigate(node.WordpadPlayer, NavigateEnum.Up);
                    break;


                case KeyEnum.Down:
                    ((IWordwallWordpadGame)game).OnPlayerCommandNavigate(node.WordpadPlayer, NavigateEnum.Down);
                    break;


                case KeyEnum.Left:
                    ((IWordwallWordpadGame)game).OnPlayerCommandNavigate(node.WordpadPlayer, NavigateEnum.Left);
                    break;


                case KeyEnum.Right:
                    ((IWordwallWordpadGame)game).OnPlayerCommandNavigate(node.WordpadPlayer, NavigateEnum.Right);
                    break;
            }
        }


        public override bool IsPackagingEnabled
        {
            get
            {
                return true;
            }
        }
    }
}
