/*
 * Write-only configuration for a list editor with a check item: the observable items, an item
 * limit, a title for the checks, checked and unchecked texts, an add-item label and an entry mode.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Toolbox.TextAndNumber;
using MILATOR.Wordwall.Toolbox.Collections;

namespace MILATOR.Wordwall.Core.Templates.ContentEditors
{
    public interface ISingleWithCheckEditor : IContentEditor // REQUIRED FOR MATRIX QUIZ (ADVANCED)
    {
        ObservableList<Item> Items { set; }
        int MaxItemCount { set; }
        string Title { set; }
        string ChecksTitle { set; }
        string CheckedText { set; }
        string UncheckedText { set; }
        string AddItemLabel { set; }
        EntryModeEnum EntryMode { set; }
        Item CheckItem { set; }
        /// <summary>
        /// Two index types are set, one named for the checked state and one for the unchecked
        /// state.
        /// </summary>
        IndexEnum IndexTypeWhenChecked { set; }
        IndexEnum IndexTypeWhenUnchecked { set; }
    }
}
