/*
 * Autofill toolbar contract that takes the autofill series and the observable item list, both
 * write-only.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Toolbox.Collections;

namespace MILATOR.Wordwall.Core.Templates.ContentToolbars
{
    public interface IAutofillToolbar : IContentToolbar
    {
        AutoFillSeries[] AutoFillSeries { set; }
        ObservableList<Item> Items { set; }
    }
}
