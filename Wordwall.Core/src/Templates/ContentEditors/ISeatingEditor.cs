/*
 * Write-only settings for a seating editor: observable items, an item limit, a title, an add-item
 * label, an index type and an entry mode.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Toolbox.TextAndNumber;
using MILATOR.Wordwall.Toolbox.Collections;

namespace MILATOR.Wordwall.Core.Templates.ContentEditors
{
    public interface ISeatingEditor : IContentEditor
    {
        ObservableList<Item> Items { set; }
        int MaxItemCount { set; }
        string Title { set; }
        string AddItemLabel { set; }
        IndexEnum IndexType { set; }
        EntryModeEnum EntryMode { set; }
    }
}
