/*
 * Configures a labelled two-column editor whose rows pair a text-or-image category with an integer
 * frequency, and validates the rows. ConfigureContentEditor seeds three label items from resources
 * when none exist, then hands the row and label lists to the editor. Prune drops secondary-column
 * images before the base pruning. ValidityStatus runs checks in order: the 15-category cap,
 * duplicate detection, integer parsing of each frequency, and finally the two-row minimum.
 * CanImport accepts content from the BarGraph and TallyTable templates, and ConvertImportedData
 * leaves the data unchanged.
 */
using System;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Core.Templates.Validity;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.TextAndNumber;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.Templates
{
    public partial class GraphTemplate : Template
    {
        private const int MaxCategoryCount = 15;
        private const EntryModeEnum EntryMode1 = EntryModeEnum.TextAndImage;
        /// <summary>
        /// The second column holds frequencies, and ValidityStatus checks them with int.TryParse.
        /// </summary>
        private const EntryModeEnum EntryMode2 = EntryModeEnum.Integer;

        public override int TemplateId
        {
            get
            {
                return Graph;
            }
        }

        protected override Type ContentDataType
        {
            get { return typeof(DoubleWithLabelsData); }
        }

        public override Type ContentEditorType
        {
            get { return typeof(IDoubleWithLabelsEditor); }
        }

        public override void ConfigureContentEditor(IContentEditor editor)
        {
            var ed = (IDoubleWithLabelsEditor) editor;
            var data = (DoubleWithLabelsData) ContentData;
            
            ed.ContentData = ContentData;            
            // Adds three default labels only when the data has no labels yet.
            if (data.LabelItems.Count == 0)
            {
                data.LabelItems.Add(new Item { Text1 = Resources.ContentBarGraphMainTitle});
                data.LabelItems.Add(new Item { Text1 = Resources.ContentBarGraphCategoryTitle});
                data.LabelItems.Add(new Item { Text1 = Resources.ContentBarGraphFrequencyTitle});
            }
            // These are assigned after seeding, so the editor sees the three default labels on
            // first use.
            ed.DoubleItems = data.DoubleItems;
            ed.LabelItems = data.LabelItems;
            ed.EntryMode1 = EntryMode1;
            ed.EntryMode2 = EntryMode2;
            ed.MaxItemCount = MaxCategoryCount;
            ed.Title = null;
            ed.IndexType = IndexEnum.None;
            ed.AddItemLabel = Resources.ContentAddCategory;
            ed.ImageBank = ImageBankEnum.MediumQuality;
            ed.Column1Label = Resources.ContentCategory;
            ed.Column2Label = Resources.ContentBarGraphFrequency;
        }

        public override void Prune()
        {
            // Secondary-column images are removed first; base.Prune then runs its general pruning.
            PruneSecondaryDoubleImages();
            base.Prune();
        }


        public override bool MakeEntryModesCompatibleWithData()
        {
            return EntryModeHelper.MakeCompatibleWith(EntryMode1, EntryMode2, ContentData);
        }

        public override ValidityEnum ValidityStatus
        {
            get
            {
                // Only a BlockProgress result stops here; any other non-OK status from the cap
                // check falls through to the checks below.
                if (GetMaximumItemsValidityStatus(MaxCategoryCount) == ValidityEnum.BlockProgress)
                {
                    return ValidityEnum.BlockProgress;
                }
               
                ValidityEnum duplicatesValidityStatus = GetDuplicatesValidityStatus();

                if (duplicatesValidityStatus != ValidityEnum.OK)
                {
                    return duplicatesValidityStatus;
                }

                foreach (var item in ((DoubleWithLabelsData)ContentData).DoubleItems)
                {
                    int number;
                    // A null frequency becomes null and counts as blank. Tags are stripped first,
                    // so "<b>12</b>" is read as "12".
                    var noTagStatus = item.Text1 != null ? item.Text1.StripTags() : null;
                    // Blank frequencies are accepted. Otherwise the text must parse as an int:
                    // "-3" passes, while "12a" or "1.5" sets the integer error and blocks.
                    if (!string.IsNullOrWhiteSpace(noTagStatus) && !int.TryParse(noTagStatus, out number))
                    {
                        ValidityError = Resources.ContentIntegerInvalid;
                        return ValidityEnum.BlockProgress;
                    }
                }

                // Reached only after every filled-in frequency has parsed; at least two rows are
                // then required.
                return GetMinimumItemsValidityStatus(2);
            }
        }

        public override bool CanImport(int templateId)
        {
            // Only these two template IDs are importable; every other ID returns false.
            if (templateId == BarGraph ||
                templateId == TallyTable
                )
            {
                return true;
            }
            else return false;
        }

        public override void ConvertImportedData(int templateId)
        {
            // Both accepted IDs fall through without changes, and any other ID does nothing as
            // well.
            switch (templateId)
            {
                case BarGraph:
                    break;
                case TallyTable:
                    break;
            }
        }
    }
}
