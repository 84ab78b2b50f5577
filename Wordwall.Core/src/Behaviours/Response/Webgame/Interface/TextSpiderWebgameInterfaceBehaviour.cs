/*
 * Supplies a TextBrainstormWebgameInterface built with fixed arguments of 0 and 128. It also asks
 * for an absolute chip panel, unlike the relative panel that the group and rank interface
 * behaviours report.
 */
using MILATOR.Response.Webgame.Interface;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface
{
    internal class TextSpiderWebgameInterfaceBehaviour : SilentBehaviour, IWebgameInterfaceBehaviour
    {
        public WebgameInterface CreateInterface()
        {
            return new TextBrainstormWebgameInterface(0, 128);
        }

        public ChipPanelEnum ChipPanelMode
        {
            get
            {
                return ChipPanelEnum.Absolute;
            }
        }
    }
}
