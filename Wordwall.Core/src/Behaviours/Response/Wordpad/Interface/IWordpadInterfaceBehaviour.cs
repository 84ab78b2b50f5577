/*
 * Wordpad counterpart of the webgame interface behaviour: it builds a WordwallWordpadInterface and
 * reports its chip panel mode.
 */
using MILATOR.Response.Wordpad.Game;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Core.Interface.Wordpad2;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.Interface
{
	internal interface IWordpadInterfaceBehaviour : IBehaviour
	{
		WordwallWordpadInterface CreateInterface();
		ChipPanelEnum ChipPanelMode { get; }
	}
}
