/*
 * Configures a two-column editor for conveyor content, with equation, text or image entries in the
 * first column and whole numbers in the second, and validates that content. The editor is handed
 * the template's own item list, so edits land in the same content data that validation reads.
 * Validation requires 8 to 100 items, then at least 20 percent of items whose first-column text is
 * not the XML form of zero. Only the OldConveyor id can be imported, and importing it changes
 * nothing.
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
	public class ConveyorTemplate : Template
	{
		private const int maxItemCount = 100;

		private const EntryModeEnum entryMode1 = EntryModeEnum.EquationOrTextAndImage;

		private const EntryModeEnum entryMode2 = EntryModeEnum.Integer;

		public override int TemplateId => Conveyor;

		protected override Type ContentDataType => typeof(DoubleData);

		public override Type ContentEditorType => typeof(IDoubleEditor);

		public override void ConfigureContentEditor(IContentEditor editor)
		{
			IDoubleEditor doubleEditor = (IDoubleEditor)editor;
			doubleEditor.ContentData = base.ContentData;
			doubleEditor.DoubleItems = base.ContentData.Items;
			doubleEditor.EntryMode1 = entryMode1;
			doubleEditor.EntryMode2 = entryMode2;
			doubleEditor.MaxItemCount = maxItemCount;
			doubleEditor.Heading1 = MILATOR.Wordwall.Localization.Resources.ContentConveyorItems;
			doubleEditor.Heading2 = MILATOR.Wordwall.Localization.Resources.ContentConveyorPoints;
			doubleEditor.IndexType = IndexEnum.Ordinal;
			doubleEditor.AddItemLabel = MILATOR.Wordwall.Localization.Resources.ContentSimpleAddItem;
			doubleEditor.ImageBank = ImageBankEnum.MediumQuality;
			doubleEditor.Title = MILATOR.Wordwall.Localization.Resources.GameConveyorContentTitle;
		}

		public override ValidityEnum ValidityStatus
		{
			get
			{
				ValidityEnum itemRangeValidityStatus = GetItemRangeValidityStatus(8, maxItemCount);
				if (itemRangeValidityStatus != 0)
				{
					return itemRangeValidityStatus;
				}
				int nonZeroCount = 0;
				foreach (Item item in base.ContentData.Items)
				{
					// This is an exact string match against the XML form of 0f, so any other
					// spelling of zero counts as non-zero.
					if (!string.Equals(item.Text1, WordwallXmlHelper.ConvertFloatToWordwallXml(0f)))
					{
						nonZeroCount++;
					}
				}
				// Integer division truncates the percentage: 10 items with 1 non-zero gives 10 and
				// blocks, while 10 items with 2 non-zero gives 20 and passes.
				int nonZeroPercent = 100 * nonZeroCount / base.ContentData.Items.Count;
				if (nonZeroPercent < 20)
				{
					base.ValidityError = string.Format(MILATOR.Wordwall.Localization.Resources.GameConveyorMinimumNonZero, 20);
					return ValidityEnum.BlockProgress;
				}
				return ValidityEnum.OK;
			}
		}

		public override bool MakeEntryModesCompatibleWithData()
		{
			return EntryModeHelper.MakeCompatibleWith(entryMode1, entryMode2, base.ContentData);
		}

		public override bool CanImport(int templateId)
		{
			if (templateId != OldConveyor)
			{
				return false;
			}
			return true;
		}

		public override void ConvertImportedData(int templateId)
		{
			// OldConveyor data needs no change. Any other id throws, and CanImport returns false
			// for every other id.
			if (templateId != OldConveyor)
			{
				throw new NotImplementedException();
			}
		}
	}
}
