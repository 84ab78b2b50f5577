/*
 * Sets up the pairs activity as one list of up to 25 entries, each entered as equation, text or
 * image, in an untitled single editor. ValidityStatus accepts 2 to 25 items, the same cap given to
 * the editor, and entry modes are reconciled with no second column.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Core.Templates.Validity;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.TextAndNumber;

namespace MILATOR.Wordwall.Core.Templates
{
    public class PairsTemplate : Template
    {
        private const int maxItemCount = 25;
        private const EntryModeEnum entryMode = EntryModeEnum.EquationOrTextAndImage;
        public override int TemplateId { get { return Pairs; } }
        protected override System.Type ContentDataType { get { return typeof(SingleData); } }
        public override System.Type ContentEditorType
        {
            get { return typeof(ISingleEditor); }
        }
        public override void ConfigureContentEditor(IContentEditor editor)
        {
            // The cast requires an ISingleEditor, the type ContentEditorType reports. Any other
            // editor throws InvalidCastException.
            var singleEditor = (ISingleEditor)editor;

            singleEditor.ContentData = ContentData;
            singleEditor.Items = ContentData.Items;
            singleEditor.EntryMode = entryMode;
            // Both this and ValidityStatus use maxItemCount, so the editor limit and the validity
            // range stay at 25 together.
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
            // The second mode is None because single data has one column.
            return EntryModeHelper.MakeCompatibleWith(entryMode, EntryModeEnum.None, ContentData);
        }
    }
}
