/*
 * Sets up the sketch activity as a titled list of up to 20 prompts entered as equation or text,
 * with no image bank. ValidityStatus accepts 1 to 20 items, and Prune calls PruneSingleImages
 * before the base pruning.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Core.Templates.Validity;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.TextAndNumber;

namespace MILATOR.Wordwall.Core.Templates
{
    public class SketchTemplate : Template
    {
        private const int maxItemCount = 20;
        private const EntryModeEnum entryMode = EntryModeEnum.EquationOrText;
        public override int TemplateId { get { return Sketch; } }
        protected override System.Type ContentDataType { get { return typeof(SingleData); } }
        public override System.Type ContentEditorType
        {
            get { return typeof(ISingleEditor); }
        }
        public override void ConfigureContentEditor(IContentEditor editor)
        {
            var singleEditor = (ISingleEditor)editor;

            singleEditor.ContentData = ContentData;
            singleEditor.Items = ContentData.Items;
            singleEditor.EntryMode = entryMode;
            singleEditor.MaxItemCount = maxItemCount;
            singleEditor.Title = Resources.GameSketchContentTitle;
            singleEditor.IndexType = IndexEnum.Ordinal;
            singleEditor.AddItemLabel = Resources.ContentSimpleAddItem;
            // Images are turned off in the editor, in line with an entry mode that has no image
            // part.
            singleEditor.ImageBank = ImageBankEnum.DontUse;
        }

        public override void Prune()
        {
            // This runs first, so base.Prune works on the data as this call leaves it.
            PruneSingleImages();
            base.Prune();
        }

        public override ValidityEnum ValidityStatus
        {
            get { return GetItemRangeValidityStatus(1, maxItemCount); }
        }

        public override bool MakeEntryModesCompatibleWithData()
        {
            return EntryModeHelper.MakeCompatibleWith(entryMode, EntryModeEnum.None, ContentData);
        }
    }
}
