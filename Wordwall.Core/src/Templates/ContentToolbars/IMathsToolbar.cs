/*
 * Maths toolbar contract that adds a write-only observable item list to the base toolbar.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Toolbox.Collections;

namespace MILATOR.Wordwall.Core.Templates.ContentToolbars
{
    public interface IMathsToolbar : IContentToolbar
    {
        ObservableList<Item> Items { set; }
    }
}
