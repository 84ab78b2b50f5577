/*
 * Missing word editor contract that takes one write-only item to edit.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Toolbox.Collections;

namespace MILATOR.Wordwall.Core.Templates.ContentEditors
{
    public interface IMissingWordEditor : IContentEditor
    {
        Item SoloItem { set; }
    }
}
