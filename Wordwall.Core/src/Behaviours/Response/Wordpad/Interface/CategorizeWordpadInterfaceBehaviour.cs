using System.Linq;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Interface.Wordpad2;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.Interface
{
    /// <summary>
    /// Gives handset players the group interface with the categories (the secondary items of the content), so they put each item in a category.
    /// </summary>
    class CategorizeWordpadInterfaceBehaviour : SilentBehaviour, IWordpadInterfaceBehaviour
    {
        public WordwallWordpadInterface CreateInterface()
        {
            return new GroupWordpadInterface(((TwinData)Game.ContentData).SecondaryItems.Select(i => (i.Text ?? string.Empty).StripTags()).ToArray());
        }

        public ChipPanelEnum ChipPanelMode
        {
            get { return ChipPanelEnum.Relative; }
        }
    }
}
