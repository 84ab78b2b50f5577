using System.Collections.Generic;
using System.Linq;
using MILATOR.Response.Webgame.Interface;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface
{
    /// <summary>
    /// Gives web players the sorting interface, where they sort the items into the categories.
    /// </summary>
    class SortingWebgameInterfaceBehaviour : SilentBehaviour, IWebgameInterfaceBehaviour
    {
        public WebgameInterface CreateInterface()
        {
            return new SortingWebgameInterface();
        }

        public ChipPanelEnum ChipPanelMode
        {
            get { return ChipPanelEnum.Relative; }
        }
    }
}
