/*
 * Shows one poll option on a handset page, either a plain label or one side of a tile, inside a
 * grid box, and forwards any key press that maps to an index to the game as a poll command. The
 * constructor used picks the mode: the label constructor sets label, while the tile constructor
 * leaves it null and uses tile and isFront. Redraw adds the player chip to the dashboard in the
 * same way as the no-poll page.
 */
using System;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Joypad;
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Device;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Response.Wordpad.Interface.Font;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Helpers;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Pages.Poll
{
  public class PollWordpadInterfacePage : WordwallWordpadInterfacePage
  {
    private MILATOR.Wordwall.Core.ObjectDatas.Tile.TileData tile;
    /// <summary>
    /// When this is non-null it takes priority over tile in AddPageDependentUnits.
    /// </summary>
    private string label;
    private bool isFront;

    /// <summary>
    /// Grid bounds in handset pixels. This class uses only X2, Y2, X3 and Y3, which give a content
    /// box from (20,25) to (140,100).
    /// </summary>
    public const int GridX1 = 0;
    public const int GridX2 = 20;
    public const int GridX3 = 140;
    public const int GridX4 = 159;
    public const int GridY1 = 15;
    public const int GridY2 = 25;
    public const int GridY3 = 100;
    public const int GridY4 = 111;

    public PollWordpadInterfacePage( TileData tile, bool isFront )
    {
      this.tile = tile;
      this.isFront = isFront;
    }

    public PollWordpadInterfacePage( string label )
    {
      this.label = label;
    }

    public override void AddPageDependentUnits()
    {
      // Label mode passes null for the image, the handset image and the top text. Tile mode takes
      // all four values from the primary fields when isFront is true and from the secondary fields
      // otherwise. The trailing flags are the same in both cases.
      if ( label != null )
        this.AddDependentUnit( new GridContentWordpadInterfaceUnit( label, null, null, null, PollWordpadInterfacePage.GridX2, PollWordpadInterfacePage.GridY2, PollWordpadInterfacePage.GridX3, PollWordpadInterfacePage.GridY3, false, false, true ) );
      else
        this.AddDependentUnit( new GridContentWordpadInterfaceUnit( isFront ? tile.PrimaryText : tile.SecondaryText, isFront ? tile.PrimaryImage : tile.SecondaryImage, isFront ? tile.PrimaryWp2Image : tile.SecondaryWp2Image, isFront ? tile.PrimaryTopText : tile.SecondaryTopText, PollWordpadInterfacePage.GridX2, PollWordpadInterfacePage.GridY2, PollWordpadInterfacePage.GridX3, PollWordpadInterfacePage.GridY3, false, false, true ) );
    }

    protected override void AddToRedrawPaintStream( PaintStream paintStream, WordpadPlayer player, WordpadInterface parentInterface )
    {
      var d = ( DashboardWordpadInterfaceUnit ) base.FindPageIndependentUnit( typeof( DashboardWordpadInterfaceUnit ) );
      EditDashboardHelper.AddPlayerChip( paintStream, d, player );
      paintStream.AddRedraw();
    }

    protected override Type[] ListRequiredInterfaceUnits()
    {
      return new Type[] { typeof( DashboardWordpadInterfaceUnit ) };
    }

    public override void ProcessKeyPress( IWordpadGame game, WordpadDeviceNode node, KeyEnum key )
    {
      // Keys with no index (-1) are ignored. The game must implement IWordwallWordpadGame, because
      // the as cast would otherwise give null.
      int index = FontHelper.KeyToIndex( ( byte ) key );
      if ( index != -1 )
        ( game as IWordwallWordpadGame ).OnPlayerCommandPoll( node.WordpadPlayer, index );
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
