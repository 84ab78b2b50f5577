using System.Linq;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Interface.Wordpad2;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.Interface
{
    /// <summary>
    /// Gives handset players the joypad answer interface: they move between the tiles and type an answer for each.
    /// </summary>
    class JoypadAnswerWordpadInterfaceBehaviour : SilentBehaviour, IWordpadInterfaceBehaviour
    {
        public WordwallWordpadInterface CreateInterface()
        {
            return new JoypadAnswerWordpadInterface();
        }

        public ChipPanelEnum ChipPanelMode
        {
            get { return ChipPanelEnum.Relative; }
        }
    }
}
