using System.Collections.Generic;
using System.Linq;
using MILATOR.Response.Webgame.Interface;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface
{
    /// <summary>
    /// Gives web players the label interface without answer places, with chips laid out relative to the labels.
    /// </summary>
    class NoAnswerLabelWebgameInterfaceBehaviour : SilentBehaviour, IWebgameInterfaceBehaviour
    {
        public WebgameInterface CreateInterface()
        {
            return new NoAnswerLabelWebgameInterface();
        }

        public ChipPanelEnum ChipPanelMode
        {
            get { return ChipPanelEnum.Relative; }
        }
    }
}
