/*
 * Configures a keyword-and-definition editor and validates the pairs. Keywords accept equations,
 * text or images, while definitions are plain text. Prune removes secondary-column images before
 * base pruning. ValidityStatus rejects more than 30 pairs, then rejects any two pairs whose Text1
 * values are equal, and finally requires at least two pairs. MakeEntryModesCompatibleWithData
 * passes both column modes to EntryModeHelper.
 */
using System;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Core.Templates.Validity;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.TextAndNumber;

namespace MILATOR.Wordwall.Core.Templates
{
    public partial class MatchTemplate : Template
    {
        private const int maxItemCount = 30;
        private const EntryModeEnum entryMode1 = EntryModeEnum.EquationOrTextAndImage;
        private const EntryModeEnum entryMode2 = EntryModeEnum.Text;

        public override int TemplateId
        {
            get
            {
                return Match;
            }
        }

        protected override Type ContentDataType
        {
            get { return typeof(DoubleData); }
        }

        public override Type ContentEditorType
        {
            get { return typeof(IDoubleEditor); }
        }

        public override void ConfigureContentEditor(IContentEditor editor)
        {
            var ed = (IDoubleEditor) editor;
            
            ed.ContentData = ContentData;
            ed.DoubleItems = ContentData.Items;
            ed.EntryMode1 = entryMode1;
            ed.EntryMode2 = entryMode2;
            ed.MaxItemCount = maxItemCount;
            ed.Heading1 = Resources.ContentMatchKeyword;
            ed.Heading2 = Resources.ContentMatchDefinition;
            ed.IndexType = IndexEnum.None;
            ed.AddItemLabel = Resources.ContentMatchAddItem;
            ed.ImageBank = ImageBankEnum.MediumQuality;
            ed.Title = Resources.ContentMatchTitle;
        }

        /// <summary>
        /// Secondary-column images are pruned first, then the base pruning runs.
        /// </summary>
        public override void Prune()
        {
            PruneSecondaryDoubleImages();
            base.Prune();
        }

        public override ValidityEnum ValidityStatus
        {
            get
            {
                if (ContentData.Items.Count > maxItemCount)
                {
                    return ValidityEnum.BlockProgressAndConversion;
                }
                foreach (var item in ContentData.Items)
                {
                    // Every ordered pair is compared, so n items cost n×n comparisons; the count
                    // cap checked above bounds this at 900.
                    foreach (var item1 in ContentData.Items)
                    {
                        // String == is an ordinal, case-sensitive comparison, so "Cat" and "cat"
                        // are not duplicates, but two null Text1 values are.
                        if (item1 != item && item.Text1 == item1.Text1)
                        {
                            ValidityError = Resources.MessageValidationNoDuplicates;
                            return ValidityEnum.BlockProgressAndConversion;
                        }
                    }
                }
                // Reached only when there are no duplicates; at least two pairs are then required.
                return GetMinimumItemsValidityStatus(2);
            }
        }

        public override bool MakeEntryModesCompatibleWithData()
        {
            return EntryModeHelper.MakeCompatibleWith(entryMode1,
                                                    entryMode2,
                                                    ContentData);
        }
    }
}
