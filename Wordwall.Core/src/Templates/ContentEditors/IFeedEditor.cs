/*
 * Write-only settings for a feed editor: one solo item plus a title, a description and a template
 * name.
 */
using MILATOR.Wordwall.Core.ContentDatas;

namespace MILATOR.Wordwall.Core.Templates.ContentEditors
{
    public interface IFeedEditor : IContentEditor
    {
        Item SoloItem { set; }
        string Title { set; }
        string Description { set; }
        string TemplateName { set; }
    }
}
