/*
 * Write-only configuration for an editor of paired items: the observable item list, an item limit,
 * a title, two column headings, an add-item label, an index type and an entry mode for each
 * column.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Toolbox.TextAndNumber;
using MILATOR.Wordwall.Toolbox.Collections;

namespace MILATOR.Wordwall.Core.Templates.ContentEditors
{
    public interface IDoubleEditor : IContentEditor
    {
        ObservableList<Item> DoubleItems { set; }
        int MaxItemCount { set; }
        string Title { set; }
        string Heading1 { set; }
        string Heading2 { set; }
        string AddItemLabel { set; }
        IndexEnum IndexType { set; }
        EntryModeEnum EntryMode1 { set; }
        EntryModeEnum EntryMode2 { set; }
        /// <summary>
        /// Toolbar is supplied as a System.Type, not as a toolbar object.
        /// </summary>
        System.Type Toolbar { set; }
    }
}
