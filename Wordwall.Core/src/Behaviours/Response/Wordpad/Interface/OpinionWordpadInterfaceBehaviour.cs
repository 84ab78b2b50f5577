using System.Linq;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Interface.Wordpad2;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.Interface
{
    /// <summary>
    /// Gives handset players the opinion scale interface, one point of the scale for each statement of the content.
    /// </summary>
    class OpinionWordpadInterfaceBehaviour : SilentBehaviour, IWordpadInterfaceBehaviour
    {
        public WordwallWordpadInterface CreateInterface()
        {
            return new OpinionWordpadInterface(((TwinData)Game.ContentData).SecondaryItems.Select(i => (i.Text ?? string.Empty).StripTags()).ToArray());
        }

        public ChipPanelEnum ChipPanelMode
        {
            get { return ChipPanelEnum.Relative; }
        }
    }
}
