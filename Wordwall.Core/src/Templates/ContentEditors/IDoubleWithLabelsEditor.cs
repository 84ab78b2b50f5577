/*
 * Write-only configuration for an editor of paired items with a separate label list: two column
 * labels, an item limit, a title, an add-item label, an index type and an entry mode for each
 * column.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Toolbox.TextAndNumber;
using MILATOR.Wordwall.Toolbox.Collections;

namespace MILATOR.Wordwall.Core.Templates.ContentEditors
{
    public interface IDoubleWithLabelsEditor : IContentEditor
    {
        ObservableList<Item> DoubleItems { set; }
        /// <summary>
        /// LabelItems is a second observable list, held apart from DoubleItems.
        /// </summary>
        ObservableList<Item> LabelItems { set; }
        string Column1Label { set; }
        string Column2Label { set; }
        int MaxItemCount { set; }
        string Title { set; }
        string AddItemLabel { set; }
        IndexEnum IndexType { set; }
        EntryModeEnum EntryMode1 { set; }
        EntryModeEnum EntryMode2 { set; }
    }
}
