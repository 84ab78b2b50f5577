/*
 * Sets up the number activity as a single list of up to 100 entries, each entered as equation,
 * text or image, in a single editor with no title. ValidityStatus accepts 2 to 100 items through
 * the shared range check, and entry modes are reconciled for one column.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Core.Templates.Validity;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.TextAndNumber;

namespace MILATOR.Wordwall.Core.Templates
{
    public class NumberTemplate : Template
    {
        private const int maxItemCount = 100;
        private const EntryModeEnum entryMode = EntryModeEnum.EquationOrTextAndImage;
        public override int TemplateId { get { return Number; } }
        protected override System.Type ContentDataType { get { return typeof(SingleData); } }
        public override System.Type ContentEditorType
        {
            get { return typeof(ISingleEditor); }
        }
        public override void ConfigureContentEditor(IContentEditor editor)
        {
            var singleEditor = (ISingleEditor)editor;

            singleEditor.ContentData = ContentData;
            // The editor is given ContentData.Items and the same 100 cap that ValidityStatus uses,
            // so changing maxItemCount moves both limits together.
            singleEditor.Items = ContentData.Items;
            singleEditor.EntryMode = entryMode;
            singleEditor.MaxItemCount = maxItemCount;
            singleEditor.Title = null;
            singleEditor.IndexType = IndexEnum.Ordinal;
            singleEditor.AddItemLabel = Resources.ContentSimpleAddItem;
            singleEditor.ImageBank = ImageBankEnum.MediumQuality;
        }

        public override ValidityEnum ValidityStatus
        {
            get { return GetItemRangeValidityStatus(2, maxItemCount); }
        }

        public override bool MakeEntryModesCompatibleWithData()
        {
            // The second mode is None because single data has no second column.
            return EntryModeHelper.MakeCompatibleWith(entryMode, EntryModeEnum.None, ContentData);
        }
    }
}
