/*
 * Write-only configuration for an editor of two independent item lists, where each list gets its
 * own item limit, title, add-item label, index type and entry mode.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Toolbox.TextAndNumber;
using MILATOR.Wordwall.Toolbox.Collections;

namespace MILATOR.Wordwall.Core.Templates.ContentEditors
{
    public interface ITwinEditor : IContentEditor
    {
        ObservableList<Item> Items1 { set; }
        ObservableList<Item> Items2 { set; }
        int MaxItemCount1 { set; }
        int MaxItemCount2 { set; }
        string Title1 { set; }
        string Title2 { set; }
        /// <summary>
        /// A separate toolbar is given for each list, each as a System.Type value rather than a
        /// toolbar object.
        /// </summary>
        System.Type Toolbar1 { set; }
        System.Type Toolbar2 { set; }
        string AddItemLabel1 { set; }
        string AddItemLabel2 { set; }
        IndexEnum IndexType1 { set; }
        IndexEnum IndexType2 { set; }
        EntryModeEnum EntryMode1 { set; }
        EntryModeEnum EntryMode2 { set; }
    }
}
