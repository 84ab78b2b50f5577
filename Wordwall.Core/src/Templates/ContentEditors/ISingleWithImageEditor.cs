/*
 * Write-only configuration for an editor that pairs an observable item list with a single image
 * item: a title for each, an item limit, an add-item label, an entry mode, an index type and a
 * flag enabling pins.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Toolbox.TextAndNumber;
using MILATOR.Wordwall.Toolbox.Collections;

namespace MILATOR.Wordwall.Core.Templates.ContentEditors
{
    public interface ISingleWithImageEditor : IContentEditor
    {
        ObservableList<Item> Items { set; }
        int MaxItemCount { set; }
        string AddItemLabel { set; }
        EntryModeEnum EntryMode { set; }
        Item ImageItem { set; }
        string ImageTitle { set; }
        string ItemsTitle { set; }
        IndexEnum IndexType { set; }
        bool EnablePins { set; }
    }
}
