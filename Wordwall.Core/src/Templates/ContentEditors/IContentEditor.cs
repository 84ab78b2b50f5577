/*
 * Base editor contract with write-only content data and a read-write image bank setting.
 */
using MILATOR.Wordwall.Core.ContentDatas;

namespace MILATOR.Wordwall.Core.Templates.ContentEditors
{
    public interface IContentEditor
    {
        ContentData ContentData { set; }
        ImageBankEnum ImageBank { get; set; }
    }
}
