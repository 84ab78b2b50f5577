/*
 * Shows a fixed localized message on a handset page, redraws the player chip on the dashboard, and
 * turns any key press that maps to an index into a poll command for the game.
 */
using System;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units;
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Response.Wordpad.Device;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Response.Wordpad.Interface.Font;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Helpers;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Pages.Poll
{
  public class NoPollWordpadInterfacePage : WordwallWordpadInterfacePage
  {
    #region WordpadInterfacePage Members

    public override void AddPageDependentUnits()
    {
      this.AddDependentUnit( new MessageWordpadInterfaceUnit( Localization.Resources.WordpadHandsetNoSelection, true, FontSizeEnum.Medium, ColourEnum.DarkBlue ) );
    }

    protected override void AddToRedrawPaintStream( PaintStream paintStream, WordpadPlayer player, WordpadInterface parentInterface )
    {
      // The cast relies on the dashboard unit being present, which ListRequiredInterfaceUnits
      // declares as required; the chip is added to the stream before AddRedraw.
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
      // KeyToIndex gives -1 for keys with no index, and those presses are ignored. The game is
      // cast with as, so it must implement IWordwallWordpadGame or the call throws a null
      // reference.
      int index = FontHelper.KeyToIndex( ( byte ) key );
      if ( index != -1 )
        ( game as IWordwallWordpadGame ).OnPlayerCommandPoll( node.WordpadPlayer, index );
    }

    #endregion

    public override bool IsPackagingEnabled
    {
      get
      {
        return true;
      }
    }
  }
}
