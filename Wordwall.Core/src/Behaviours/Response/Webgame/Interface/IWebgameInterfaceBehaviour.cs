/*
 * Builds the webgame interface object and reports the chip panel mode that goes with it.
 */
using MILATOR.Response.Webgame.Interface;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface
{
	internal interface IWebgameInterfaceBehaviour : IBehaviour
	{
		WebgameInterface CreateInterface();
		ChipPanelEnum ChipPanelMode { get; }
	}
}
