using System.Collections.Generic;
using System.Linq;
using MILATOR.Response.Webgame.Interface;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface
{
    /// <summary>
    /// Gives web players the checklist interface, with chips laid out relative to the items.
    /// </summary>
    class CheckWebgameInterfaceBehaviour : SilentBehaviour, IWebgameInterfaceBehaviour
    {
        public WebgameInterface CreateInterface()
        {
            return new CheckWebgameInterface();
        }

        public ChipPanelEnum ChipPanelMode
        {
            get { return ChipPanelEnum.Relative; }
        }
    }
}
