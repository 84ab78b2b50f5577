/*
 * Sets up the higher-or-lower activity, where each double-data item pairs an entry with a numeric
 * value. The editor gets up to 50 rows with a float second column. ValidityStatus first applies
 * the 4 to 50 item range, then requires every Text1 to parse as a number, then grades duplicate
 * values. Data from the Row template is imported without change, and Prune calls
 * PruneSecondaryDoubleImages before the base pruning.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Core.Templates.Validity;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.TextAndNumber;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.Templates
{
    public class HigherOrLowerTemplate : Template
    {
        private const int maxItemCount = 50;
        private const int minItemCount = 4;
        private const EntryModeEnum entryMode1 = EntryModeEnum.EquationOrTextAndImage;
        private const EntryModeEnum entryMode2 = EntryModeEnum.Float;
        protected override System.Type ContentDataType { get { return typeof(DoubleData); } }
        public override int TemplateId { get { return HigherOrLower; } }
        public override System.Type ContentEditorType
        {
            get { return typeof(IDoubleEditor); }
        }
        public override void ConfigureContentEditor(IContentEditor editor)
        {
            var doubleEditor = (IDoubleEditor)editor;

            doubleEditor.ContentData = ContentData;
            doubleEditor.DoubleItems = ContentData.Items;
            doubleEditor.EntryMode1 = entryMode1;
            doubleEditor.EntryMode2 = entryMode2;
            doubleEditor.MaxItemCount = maxItemCount;
            doubleEditor.Heading1 = Resources.ContentHigherOrLowerItem;
            doubleEditor.Heading2 = Resources.ContentHigherOrLowerValue;
            doubleEditor.IndexType = IndexEnum.Ordinal;
            doubleEditor.AddItemLabel = Resources.ContentSimpleAddItem;
            doubleEditor.ImageBank = ImageBankEnum.MediumQuality;
            doubleEditor.Title = Resources.ContentHigherOrLowerTitle;
        }

        public override void Prune()
        {
            // This runs before base.Prune, so the base step works on the data as this call leaves
            // it.
            PruneSecondaryDoubleImages();
            base.Prune();
        }

        public override ValidityEnum ValidityStatus
        {
            get
            {
                var status = GetItemRangeValidityStatus(minItemCount, maxItemCount);
                if (status != ValidityEnum.OK)
                    return status;

                // testList keeps every value parsed so far. Each new value already in it adds one
                // to dupCount, using exact double equality.
                var testList = new List<double>();
                int dupCount = 0;

                foreach (var item in ContentData.Items)
                {
                    // Tags are stripped before parsing. The first item that fails double.TryParse
                    // under the current culture stops the check with a numeric error, and later
                    // items are not looked at.
                    var valueText = item.Text1.StripTags();
                    double newValue;

                    if (double.TryParse(valueText, out newValue))
                    {
                        if (testList.Contains(newValue)) dupCount++;
                        testList.Add(newValue);
                    }
                    else
                    {
                        ValidityError = Resources.MessageValidationNumeric;
                        return ValidityEnum.BlockProgress;
                    }
                }

                if (dupCount == 0)
                    return ValidityEnum.OK;

                // dupCount equals Count - 1 only when all values are the same. For 3, 3, 3, 3 it
                // is 3, so progress is blocked. For 1, 2, 2, 5 it is 1 and for 2, 2, 2, 5 it is 2,
                // both below 3, so the user is only asked to confirm.
                if (dupCount == ContentData.Items.Count - 1)
                {
                    ValidityError = Resources.MessageValidationValuesNotTheSame;
                    return ValidityEnum.BlockProgress;
                }

                ValidityError = Resources.MessageValidationValuesShouldBeDifferent;
                return ValidityEnum.RequiresConfirmation;
            }
        }

        public override bool MakeEntryModesCompatibleWithData()
        {
            return EntryModeHelper.MakeCompatibleWith(entryMode1, entryMode2, ContentData);
        }

        public override bool CanImport(int templateId)
        {
            switch (templateId)
            {
                case Row: return true;
                default: return false;
            }
        }

        /// <summary>
        /// Row data is used as it stands. Any other template id throws, so callers should check
        /// CanImport first.
        /// </summary>
        public override void ConvertImportedData(int templateId)
        {
            switch (templateId)
            {
                case Row: return;
                default: throw new System.NotSupportedException();
            }
        }
    }
}
