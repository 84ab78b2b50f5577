/*
 * Write-only configuration for a spider editor: a title item, observable items, limits on total
 * items, maximum nesting and siblings, plus an index type and an entry mode.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Toolbox.TextAndNumber;
using MILATOR.Wordwall.Toolbox.Collections;

namespace MILATOR.Wordwall.Core.Templates.ContentEditors
{
    public interface ISpiderEditor : IContentEditor
    {
        Item TitleItem { set; }
        ObservableList<Item> Items { set; }
        int MaxTotalItemCount { set; }
        int MaxMaximumNesting { set; }
        int MaxSiblings { set; }
        IndexEnum IndexType { set; }
        EntryModeEnum EntryMode { set; }
    }
}
