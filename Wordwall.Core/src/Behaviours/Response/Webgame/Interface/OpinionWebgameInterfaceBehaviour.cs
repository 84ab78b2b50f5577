/*
 * Hands webgames a new opinion interface on every request, using no game state, and asks for the
 * chip panel in relative mode.
 */
using MILATOR.Wordwall.Core.Games;
using MILATOR.Response.Webgame.Interface;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface
{
    internal class OpinionWebgameInterfaceBehaviour : SilentBehaviour, IWebgameInterfaceBehaviour
    {
        public MILATOR.Response.Webgame.Interface.WebgameInterface CreateInterface()
        {
            return new OpinionWebgameInterface();
        }

        public ChipPanelEnum ChipPanelMode
        {
            get { return ChipPanelEnum.Relative; }
        }
    }
}
