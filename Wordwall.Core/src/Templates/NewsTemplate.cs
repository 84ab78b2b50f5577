/*
 * Sets up the news activity, which holds one solo item edited through a feed editor with a fixed
 * instruction title and body and the template name "news". Validity passes only with exactly one
 * item, and entry modes are reconciled as plain text with no second column.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Core.Templates.Validity;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Templates
{
    public class NewsTemplate : Template
    {
        public override int TemplateId { get { return News; } }
        protected override System.Type ContentDataType { get { return typeof(SoloData); } }

        public override System.Type ContentEditorType
        {
            get { return typeof(IFeedEditor); }
        }
        public override void ConfigureContentEditor(IContentEditor editor)
        {
            var feedEditor = (IFeedEditor)editor;

            feedEditor.ContentData = ContentData;
            // The feed editor gets the single item directly rather than a list, read through a
            // cast to SoloData, the type ContentDataType reports.
            feedEditor.SoloItem = ((SoloData)ContentData).SoloItem;
            feedEditor.Title = Resources.ContentNewsInstructHeader;
            feedEditor.Description = Resources.ContentNewsInstructBody;
            feedEditor.TemplateName = "news";
        }

        public override ValidityEnum ValidityStatus
        {
            get { return GetItemRangeValidityStatus(1, 1); }
        }

        public override bool MakeEntryModesCompatibleWithData()
        {
            return EntryModeHelper.MakeCompatibleWith(EntryModeEnum.Text, EntryModeEnum.None, ContentData);
        }
    }
}
