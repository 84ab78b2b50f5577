using System.Linq;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Interface.Wordpad2;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.Interface
{
    /// <summary>
    /// Gives handset players the ranking interface, with chips laid out relative to the tiles.
    /// </summary>
    class RankWordpadInterfaceBehaviour : SilentBehaviour, IWordpadInterfaceBehaviour
    {
        public WordwallWordpadInterface CreateInterface()
        {
            return new RankWordpadInterface();
        }

        public ChipPanelEnum ChipPanelMode
        {
            get { return ChipPanelEnum.Relative; }
        }
    }
}
