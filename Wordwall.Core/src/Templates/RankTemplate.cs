/*
 * Configures a single-list editor with a check option and validates the list. The editor receives
 * SingleItems and CheckItem from SingleWithCheckData. The check item switches how rows are
 * numbered: no index when checked, ordinal numbering when unchecked. ValidityStatus requires 3 to
 * 30 entries in SingleItems. MakeEntryModesCompatibleWithData pairs the single entry mode with
 * EntryModeEnum.None, because there is no second column.
 */
using System;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Core.Templates.Validity;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.TextAndNumber;

namespace MILATOR.Wordwall.Core.Templates
{
    public partial class RankTemplate : Template
    {
        private const int maxItemCount = 30;
        private const EntryModeEnum entryMode = EntryModeEnum.EquationOrTextAndImage;

        public override int TemplateId
        {
            get
            {
                return Rank;
            }
        }

        protected override Type ContentDataType
        {
            get { return typeof(SingleWithCheckData); }
        }

        public override Type ContentEditorType
        {
            get { return typeof(ISingleWithCheckEditor); }
        }

        public override void ConfigureContentEditor(IContentEditor editor)
        {
            var ed = (ISingleWithCheckEditor) editor;
            var data = (SingleWithCheckData) ContentData;

            ed.ContentData = ContentData;
            // The editor works on the SingleItems list of the cast data, not on ContentData.Items.
            ed.Items = data.SingleItems;
            ed.CheckItem = data.CheckItem;
            ed.EntryMode = entryMode;
            ed.MaxItemCount = maxItemCount;
            ed.Title = null;
            // When checked, rows are shown without an index; when unchecked, rows get ordinal
            // numbers.
            ed.IndexTypeWhenChecked = IndexEnum.None;
            ed.IndexTypeWhenUnchecked = IndexEnum.Ordinal;
            ed.AddItemLabel = Resources.ContentRankAddItem;
            ed.ImageBank = ImageBankEnum.MediumQuality;
            ed.ChecksTitle = Resources.ContentRankItemOrder;
            ed.CheckedText = Resources.ContentRankArbitary;
            ed.UncheckedText = Resources.ContentRankMarkable;
        }

        public override ValidityEnum ValidityStatus
        {
            get
            {
                // The range is measured on SingleItems, so 2 entries fail the minimum of 3 and 31
                // fail the cap.
                return GetItemRangeValidityStatus(((SingleWithCheckData) ContentData).SingleItems, 3, maxItemCount);
            }
        }

        public override bool MakeEntryModesCompatibleWithData()
        {
            return EntryModeHelper.MakeCompatibleWith(entryMode,
                                                        EntryModeEnum.None,
                                                        ContentData);
        }
    }
}
