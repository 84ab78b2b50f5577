/*
 * Shows a progress unit, and when the handset app reports in, it sends the player on according to
 * the first state that matches.
 */
using System;
using MILATOR.Response.Wordpad.Device;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Pages
{
  public class ProgressWordpadInterfacePage : WordwallWordpadInterfacePage
  {
    public override void AddPageDependentUnits()
    {
      base.AddDependentUnit( new ProgressWordpadInterfaceUnit() );
    }

    protected override Type[] ListRequiredInterfaceUnits()
    {
      return null;
    }

    public override void ProcessAppReport( IWordpadGame game, WordpadDeviceNode node, int index )
    {
      // The order matters. A reload offer is checked before name entry, so a player with both is
      // reloaded, and a player with neither goes to the lobby with false.
      WordpadPlayer player = node.WordpadPlayer;
      if ( player.IsReloadAvailable )
        game.OnWordpadCommandReload( player );
      else if ( player.NameEntered )
        game.OnWordpadCommandStart( player );
      else
        game.OnWordpadCommandLobby( player, false );
    }
  }
}
