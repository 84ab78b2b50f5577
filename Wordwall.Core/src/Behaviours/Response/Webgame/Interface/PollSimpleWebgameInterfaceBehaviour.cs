/*
 * Creates a new poll interface on each call, with no settings taken from game options, and reports
 * relative chip panel placement.
 */
using MILATOR.Response.Webgame.Interface;
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface
{
    internal class PollSimpleWebgameInterfaceBehaviour: SilentBehaviour, IWebgameInterfaceBehaviour
    {
        public WebgameInterface CreateInterface()
        {
            return new PollSimpleWebgameInterface();
        }

        public ChipPanelEnum ChipPanelMode { get { return ChipPanelEnum.Relative; } }
    }
}
