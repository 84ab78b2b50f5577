/*
 * Sets up a group editor with exactly two fixed groups and checks the content it produces.
 * ConfigureContentEditor hands the template's own GroupData to the editor. When the data has no
 * items, it seeds two items labelled with the GameBooleanTrue and GameBooleanFalse resource texts.
 * ValidityStatus then requires exactly two groups, each holding between 2 and 30 items.
 * MakeEntryModesCompatibleWithData passes the group and item entry modes to EntryModeHelper.
 */
using System;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Core.Templates.Validity;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.TextAndNumber;

namespace MILATOR.Wordwall.Core.Templates
{
    public partial class BooleanTemplate : Template
    {
        /// <summary>
        /// Per-group item limit, used both as the editor's cap and as the upper bound in
        /// ValidityStatus.
        /// </summary>
        private const int maxItemCount = 30;
        private const EntryModeEnum groupEntryMode = EntryModeEnum.Text;
        private const EntryModeEnum itemsEntryMode = EntryModeEnum.EquationOrTextAndImage;

        public override int TemplateId
        {
            get
            {
                return Boolean;
            }
        }

        protected override Type ContentDataType
        {
            get { return typeof(GroupData); }
        }

        public override Type ContentEditorType
        {
            get { return typeof(IGroupEditor); }
        }

        public override void ConfigureContentEditor(IContentEditor editor)
        {
            var ed = (IGroupEditor)editor;
            ed.GroupEntryMode = groupEntryMode;
            ed.ItemsEntryMode = itemsEntryMode;
            ed.MaxGroupCount = 2;
            ed.MaxItemsPerGroupCount = maxItemCount;
            // Groups and ContentData point at the same GroupData, so edits made in the editor land
            // directly in the template's content.
            ed.Groups = ((GroupData)ContentData).GroupItems;
            ed.ContentData = (GroupData) ContentData;
            ed.AddItemLabel = Resources.ContentSimpleAddItem;
            ed.IsGroupFixed = true;
            ed.DefaultGroups = 2;
            ed.ImageBank = ImageBankEnum.MediumQuality;
            // Seeding happens only on empty data, so content that has already been entered is
            // never replaced by the defaults.
            if (ContentData.Items.Count == 0)
            {
                ContentData.Items.Add(new Item{Text = Resources.GameBooleanTrue, Text1 = String.Empty});
                ContentData.Items.Add(new Item { Text = Resources.GameBooleanFalse, Text1 = String.Empty });
            }
        }

        public override ValidityEnum ValidityStatus
        {
            get
            {
                // Any group count other than two blocks progress, whether there are too few or too
                // many.
                if (ContentData.Items.Count != 2)
                {
                    return ValidityEnum.BlockProgressAndConversion;
                }
                else
                {
                    var validityStatus = GetItemRangeValidityStatus(ContentData.Items[0].Items, 2, maxItemCount);
                    if (validityStatus == ValidityEnum.OK)
                    {
                        // The second group is checked only when the first returns OK, so the first
                        // group's failure is the status reported.
                        validityStatus = GetItemRangeValidityStatus(ContentData.Items[1].Items, 2, maxItemCount);
                    }
                    return validityStatus;
                }
            }
        }

        public override bool MakeEntryModesCompatibleWithData()
        {
            return EntryModeHelper.MakeCompatibleWith(groupEntryMode, itemsEntryMode, ContentData);
        }
    }
}
