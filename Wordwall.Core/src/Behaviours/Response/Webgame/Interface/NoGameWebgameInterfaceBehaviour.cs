/*
 * Supplies a new NoWebgameInterface each time one is requested and reports ChipPanelEnum.None as
 * the chip panel mode. It has no other behaviour.
 */
using MILATOR.Response.Webgame.Interface;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface
{
    class NoGameWebgameInterfaceBehaviour : SilentBehaviour, IWebgameInterfaceBehaviour
    {
        public WebgameInterface CreateInterface()
        {
            return new NoWebgameInterface();
        }

        public ChipPanelEnum ChipPanelMode
        {
            get { return ChipPanelEnum.None; }
        }
    }
}
