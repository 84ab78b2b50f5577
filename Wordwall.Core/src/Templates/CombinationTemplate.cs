/*
 * Configures a group editor for two to four groups of items and validates the result. Groups use
 * text headers, and items accept equations, text or images. ValidityStatus first rejects more than
 * four groups. It then walks each group in order, rejecting more than 30 items, or fewer than 3
 * with an explanatory message. Finally it defers to GetMinimumItemsValidityStatus for the
 * two-group minimum. MakeEntryModesCompatibleWithData passes both entry modes to EntryModeHelper.
 */
using System;
using System.Linq;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Core.Templates.Validity;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.TextAndNumber;

namespace MILATOR.Wordwall.Core.Templates
{
    public partial class CombinationTemplate : Template
    {
        private const int maxItemsPerGroupCount = 30;
        private const int minItemsPerGroupCount = 3;
        private const int maxGroupCount = 4;
        private const int minGroupCount = 2;
        private const EntryModeEnum groupEntryMode = EntryModeEnum.Text;
        private const EntryModeEnum itemsEntryMode = EntryModeEnum.EquationOrTextAndImage;

        protected override Type ContentDataType
        {
            get { return typeof(GroupData); }
        }

        public override int TemplateId
        {
            get
            {
                return Combination;
            }
        }

        public override Type ContentEditorType
        {
            get { return typeof(IGroupEditor); }
        }

        public override void ConfigureContentEditor(IContentEditor editor)
        {
            var ed = (IGroupEditor)editor;
            ed.ContentData = ContentData;
            ed.Groups = ((GroupData) ContentData).GroupItems;
            // The editor starts with the minimum of two groups.
            ed.DefaultGroups = minGroupCount;
            ed.AddGroupLabel = Resources.ContentGroupAddGroup;
            ed.AddItemLabel = Resources.ContentGroupAddItem;
            ed.Title = Resources.ContentGroupsOfItems;
            ed.DefaultHeader = Resources.ContentGroupDefault;
            ed.MaxGroupCount = maxGroupCount;
            ed.MaxItemsPerGroupCount = maxItemsPerGroupCount;
            ed.ItemsIndexType = IndexEnum.None;
            ed.GroupIndexType = IndexEnum.None;
            ed.ItemsEntryMode = itemsEntryMode;
            ed.GroupEntryMode = groupEntryMode;
            ed.ImageBank = ImageBankEnum.MediumQuality;
        }

        public override ValidityEnum ValidityStatus
        {
            get
            {
                // The group count is checked before any per-group check, so an oversized set
                // reports this status first.
                if (ContentData.Items.Count > maxGroupCount)
                {
                    return ValidityEnum.BlockProgressAndConversion;
                }

                foreach (var item in ContentData.Items)
                {
                    // An oversized group blocks without setting ValidityError, unlike the
                    // too-small case below.
                    if (item.Items.Count > maxItemsPerGroupCount)
                    {
                        return ValidityEnum.BlockProgressAndConversion;
                    }
                    if (item.Items.Count < minItemsPerGroupCount)
                    {
                        // For example, a group with 2 items yields the localized message with
                        // "{0}" replaced by "3".
                        ValidityError = Resources.MessageValidationMinimumItems.Replace("{0}", minItemsPerGroupCount.ToString());
                        return ValidityEnum.BlockProgressAndConversion;
                    }
                }

                // Reached only when every group holds 3 to 30 items; the final result comes from
                // the shared minimum-group check with a minimum of 2.
                return GetMinimumItemsValidityStatus(minGroupCount);
            }
        }

        public override bool MakeEntryModesCompatibleWithData()
        {
            return EntryModeHelper.MakeCompatibleWith(groupEntryMode, itemsEntryMode, ContentData);
        }
    }
}
