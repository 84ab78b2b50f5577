/*
 * Sets up a two-column editor where answers are typed as simple text and clues as text, and checks
 * that crossword content can be built. Validation runs in a fixed order, and the first check that
 * fails decides the result: at most 30 items, no repeated answers, at least two items, then the
 * letters-or-spaces rule. Pruning clears images from all items before the base prune runs.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Core.Templates.Validity;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.TextAndNumber;
using MILATOR.Wordwall.Toolbox.Xml;
using System;

namespace MILATOR.Wordwall.Core.Templates
{
	public class CrosswordTemplate : Template
	{
		private const int maxItemCount = 30;

		private const EntryModeEnum answersEntryMode = EntryModeEnum.SimpleText;

		private const EntryModeEnum cluesEntryMode = EntryModeEnum.Text;

		public override int TemplateId => Crossword;

		protected override Type ContentDataType => typeof(DoubleData);

		public override Type ContentEditorType => typeof(IDoubleEditor);

		public override void ConfigureContentEditor(IContentEditor editor)
		{
			IDoubleEditor doubleEditor = (IDoubleEditor)editor;
			doubleEditor.ContentData = base.ContentData;
			doubleEditor.EntryMode1 = answersEntryMode;
			doubleEditor.EntryMode2 = cluesEntryMode;
			doubleEditor.Heading1 = MILATOR.Wordwall.Localization.Resources.ContentCrosswordAnswers;
			doubleEditor.Heading2 = MILATOR.Wordwall.Localization.Resources.ContentCrosswordClues;
			doubleEditor.DoubleItems = base.ContentData.Items;
			doubleEditor.AddItemLabel = MILATOR.Wordwall.Localization.Resources.ContentCrosswordAddItem;
			doubleEditor.MaxItemCount = maxItemCount;
			doubleEditor.IndexType = IndexEnum.Ordinal;
			doubleEditor.Title = null;
		}

		public override void Prune()
		{
			PruneAllDoubleImages();
			base.Prune();
		}

		public override bool MakeEntryModesCompatibleWithData()
		{
			return EntryModeHelper.MakeCompatibleWith(answersEntryMode, cluesEntryMode, base.ContentData);
		}

		public override ValidityEnum ValidityStatus
		{
			get
			{
				// Too many items blocks both progress and conversion, and no message is set.
				if (base.ContentData.Items.Count > maxItemCount)
				{
					return ValidityEnum.BlockProgressAndConversion;
				}
				// Every item is compared with every other one. Two items with the same answer
				// string block progress, but answers that are empty, or only tags and whitespace,
				// may repeat.
				foreach (Item item in base.ContentData.Items)
				{
					foreach (Item item2 in base.ContentData.Items)
					{
						if (item2 != item && string.Equals(item.Text1, item2.Text1) && !string.IsNullOrWhiteSpace(item.Text1.StripTags()))
						{
							base.ValidityError = MILATOR.Wordwall.Localization.Resources.MessageValidationNoDuplicates;
							return ValidityEnum.BlockProgressAndConversion;
						}
					}
				}
				ValidityEnum minimumItemsValidityStatus = GetMinimumItemsValidityStatus(2);
				if (minimumItemsValidityStatus != 0)
				{
					return minimumItemsValidityStatus;
				}
				// This is reached only when every earlier check has passed.
				return GetOnlyLettersOrSpacesValidityStatus();
			}
		}
	}
}
