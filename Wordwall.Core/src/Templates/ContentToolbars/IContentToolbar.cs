/*
 * Base toolbar contract that takes a write-only parent editor and the content data it works with.
 */
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Core.ContentDatas;

namespace MILATOR.Wordwall.Core.Templates.ContentToolbars
{
    public interface IContentToolbar
    {
        IContentEditor ParentEditor { set; }
        ContentData ContentData { set; }
    }
}
