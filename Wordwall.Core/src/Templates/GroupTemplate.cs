/*
 * Configures a grouped editor that starts with two groups and allows up to 8 headed groups of up
 * to 20 items each, then validates the grouped content. Headings take text entries, while items
 * take equations, text or images. Validation clears the previous message, then checks the limits,
 * the headings and the minimum counts. Last, it checks whether any heading still equals its
 * default label, and in that case it asks for confirmation instead of blocking.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Core.Templates.Validity;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.TextAndNumber;
using MILATOR.Wordwall.Toolbox.Xml;
using System;

namespace MILATOR.Wordwall.Core.Templates
{
	public class GroupTemplate : Template
	{
		private const int maxItemsPerGroupCount = 20;

		private const int maxGroupCount = 8;

		private const int totalMinimumItems = 2;

		private const EntryModeEnum groupEntryMode = EntryModeEnum.Text;

		private const EntryModeEnum itemsEntryMode = EntryModeEnum.EquationOrTextAndImage;

		public override int TemplateId => Group;

		protected override Type ContentDataType => typeof(GroupData);

		public override Type ContentEditorType => typeof(IGroupEditor);

		public override void ConfigureContentEditor(IContentEditor editor)
		{
			IGroupEditor groupEditor = (IGroupEditor)editor;
			groupEditor.ContentData = base.ContentData;
			groupEditor.Groups = ((GroupData)base.ContentData).GroupItems;
			groupEditor.DefaultGroups = 2;
			groupEditor.AddGroupLabel = MILATOR.Wordwall.Localization.Resources.ContentGroupAddGroup;
			groupEditor.AddItemLabel = MILATOR.Wordwall.Localization.Resources.ContentGroupAddItem;
			groupEditor.Title = MILATOR.Wordwall.Localization.Resources.ContentGroupsOfItems;
			groupEditor.MaxGroupCount = maxGroupCount;
			groupEditor.MaxItemsPerGroupCount = maxItemsPerGroupCount;
			groupEditor.ItemsIndexType = IndexEnum.Ordinal;
			groupEditor.GroupIndexType = IndexEnum.Ordinal;
			groupEditor.ItemsEntryMode = itemsEntryMode;
			groupEditor.GroupEntryMode = groupEntryMode;
			groupEditor.ImageBank = ImageBankEnum.MediumQuality;
			groupEditor.DefaultHeader = MILATOR.Wordwall.Localization.Resources.ContentGroupDefault;
		}

		public override ValidityEnum ValidityStatus
		{
			get
			{
				// The message is cleared first because the limit checks below set none, so an
				// older message would otherwise stay in place.
				base.ValidityError = string.Empty;
				if (base.ContentData.Items.Count > maxGroupCount)
				{
					return ValidityEnum.BlockProgressAndConversion;
				}
				int itemTotal = 0;
				// The loop stops at the first group that is over the item limit or has no heading.
				// Items in the groups after that one are never added to the total.
				foreach (Item item in base.ContentData.Items)
				{
					if (item.Items.Count > maxItemsPerGroupCount)
					{
						return ValidityEnum.BlockProgressAndConversion;
					}
					itemTotal += item.Items.Count;
					if (string.IsNullOrWhiteSpace(item.Text))
					{
						base.ValidityError = MILATOR.Wordwall.Localization.Resources.MessageValidationMissingHeading;
						return ValidityEnum.BlockProgress;
					}
				}
				// Both minimums are needed. One group of five items passes the total but fails the
				// two-group rule, and two empty groups fail the total.
				if (itemTotal < totalMinimumItems)
				{
					base.ValidityError = MILATOR.Wordwall.Localization.Resources.MessageValidationMinimumItems.Replace("{0}", totalMinimumItems.ToString());
					return ValidityEnum.BlockProgress;
				}
				if (base.ContentData.Items.Count < 2)
				{
					base.ValidityError = MILATOR.Wordwall.Localization.Resources.MessageValidationMinimumGroups.Replace("{0}", "2");
					return ValidityEnum.BlockProgress;
				}
				// Positions are one-based to match the default heading text. For example, the
				// second group is flagged if its heading, with tags stripped, equals the default
				// label formatted with 2, ignoring case.
				int groupNumber = 1;
				foreach (Item item2 in base.ContentData.Items)
				{
					if (string.Equals(item2.Text.StripTags(), string.Format(MILATOR.Wordwall.Localization.Resources.ContentGroupDefault, groupNumber), StringComparison.InvariantCultureIgnoreCase))
					{
						base.ValidityError = MILATOR.Wordwall.Localization.Resources.MessageValidationStillDefaults;
						return ValidityEnum.RequiresConfirmation;
					}
					groupNumber++;
				}
				return ValidityEnum.OK;
			}
		}

		public override bool MakeEntryModesCompatibleWithData()
		{
			// The group entry mode goes first and the item entry mode second.
			return EntryModeHelper.MakeCompatibleWith(groupEntryMode, itemsEntryMode, base.ContentData);
		}
	}
}
