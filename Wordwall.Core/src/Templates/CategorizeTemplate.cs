/*
 * Sets up the categorize activity over twin data, where the primary list holds the items to sort
 * and the secondary list holds the categories. ConfigureContentEditor hands both lists to a twin
 * editor, capped at 30 items and 4 categories. ValidityStatus checks the same caps and requires at
 * least two entries on each side. MakeEntryModesCompatibleWithData passes the same two entry modes
 * to the shared helper.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Core.Templates.Validity;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.TextAndNumber;
using System.Linq;

namespace MILATOR.Wordwall.Core.Templates
{
    public class CategorizeTemplate : Template
    {
        private const int maxCategoryCount = 4;
        private const int maxItemCount = 30;
        private const EntryModeEnum categoryEntryMode = EntryModeEnum.Text;
        private const EntryModeEnum itemEntryMode = EntryModeEnum.EquationOrTextAndImage;
        public override int TemplateId { get { return Categorize; } }
        protected override System.Type ContentDataType { get { return typeof(TwinData); } }
        public override System.Type ContentEditorType
        {
            get { return typeof(ITwinEditor); }
        }
        public override void ConfigureContentEditor(IContentEditor editor)
        {
            // The cast throws InvalidCastException if the editor passed in does not implement
            // ITwinEditor, so the caller must supply the type that ContentEditorType reports.
            var twinEditor = (ITwinEditor)editor;

            twinEditor.ContentData = ContentData;
            twinEditor.Toolbar1 = null;
            twinEditor.Toolbar2 = null;
            // Side 2 of the editor is the category column and side 1 is the item column, matching
            // Items2 and Items1 below. Swapping them would give categories image entry and a cap
            // of 30.
            twinEditor.EntryMode2 = categoryEntryMode;
            twinEditor.EntryMode1 = itemEntryMode;
            twinEditor.IndexType1 = IndexEnum.Ordinal;
            twinEditor.IndexType2 = IndexEnum.Ordinal;
            twinEditor.AddItemLabel2 = Resources.ContentCategorizeAddCategory;
            twinEditor.AddItemLabel1 = Resources.ContentCategorizeAddItem;
            twinEditor.MaxItemCount2 = maxCategoryCount;
            twinEditor.MaxItemCount1 = maxItemCount;
            twinEditor.Items1 = ((TwinData)ContentData).PrimaryItems;
            twinEditor.Items2 = ((TwinData)ContentData).SecondaryItems;
            twinEditor.Title2 = Resources.ContentCategorizeCategories;
            twinEditor.Title1 = Resources.ContentCategorizeItems;
            twinEditor.ImageBank = ImageBankEnum.MediumQuality;
        }

        public override ValidityEnum ValidityStatus
        {
            get
            {
                // Exceeding either limit blocks both progress and conversion.
                if (((TwinData)ContentData).PrimaryItems.Count > maxItemCount || ((TwinData)ContentData).SecondaryItems.Count > maxCategoryCount)
                    return ValidityEnum.BlockProgressAndConversion;

                // Categories are checked before items, so with one category and one item the
                // message asks for more categories. The minimum goes into the localized text by
                // replacing {0} with 2.
                ValidityError = string.Empty;
                bool fail = ((TwinData)ContentData).SecondaryItems.Count < 2;

                if (fail)
                {
                    ValidityError = Resources.MessageValidationMinimumCategories.Replace("{0}", "2");
                    return ValidityEnum.BlockProgress;
                }
                fail = ((TwinData)ContentData).PrimaryItems.Count < 2;

                if (fail)
                {
                    ValidityError = Resources.MessageValidationMinimumItems.Replace("{0}", "2");
                    return ValidityEnum.BlockProgress;
                }
                return ValidityEnum.OK;
            }
        }

        public override bool MakeEntryModesCompatibleWithData()
        {
            return EntryModeHelper.MakeCompatibleWith(itemEntryMode, categoryEntryMode, ContentData);
        }
    }
}
