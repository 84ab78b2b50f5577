/*
 * Write-only configuration for a group editor: the observable groups, whether the groups are
 * fixed, limits on group count and on items per group, a default group count, a default header, a
 * title and add labels for groups and items.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Toolbox.TextAndNumber;
using MILATOR.Wordwall.Toolbox.Collections;

namespace MILATOR.Wordwall.Core.Templates.ContentEditors
{
    public interface IGroupEditor : IContentEditor
    {
        ObservableList<Item> Groups { set; }
        bool IsGroupFixed { set; }
        int MaxGroupCount { set; }
        int MaxItemsPerGroupCount { set; }
        int DefaultGroups { set; }
        string DefaultHeader { set; }
        string Title { set; }
        string AddGroupLabel { set; }
        string AddItemLabel { set; }
        /// <summary>
        /// Index type and entry mode are set separately for the groups and for the items inside
        /// them.
        /// </summary>
        IndexEnum GroupIndexType { set; }
        IndexEnum ItemsIndexType { set; }
        EntryModeEnum GroupEntryMode { set; }
        EntryModeEnum ItemsEntryMode { set; }
    }
}
