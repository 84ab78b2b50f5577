/*
 * Sets up a two-column editor for up to 30 entries, with phrases in simple text and clues in text,
 * and validates the content. Validation checks a 200-character limit per item, then at least one
 * item, then the 1 to 30 item range. It returns the first nonzero status it meets.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Core.Templates.Validity;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.TextAndNumber;
using System;

namespace MILATOR.Wordwall.Core.Templates
{
	public class GuessTheWordTemplate : Template
	{
		private const int maxItemCount = 30;

		private const EntryModeEnum phrasesEntryMode = EntryModeEnum.SimpleText;

		private const EntryModeEnum cluesEntryMode = EntryModeEnum.Text;

		public override int TemplateId => GuessTheWord;

		protected override Type ContentDataType => typeof(DoubleData);

		public override Type ContentEditorType => typeof(IDoubleEditor);

		public override void ConfigureContentEditor(IContentEditor editor)
		{
			IDoubleEditor doubleEditor = (IDoubleEditor)editor;
			doubleEditor.ContentData = base.ContentData;
			doubleEditor.EntryMode1 = phrasesEntryMode;
			doubleEditor.EntryMode2 = cluesEntryMode;
			doubleEditor.Heading1 = MILATOR.Wordwall.Localization.Resources.ContentGuessTheWordPhrases;
			doubleEditor.Heading2 = MILATOR.Wordwall.Localization.Resources.ContentGuessTheWordClues;
			doubleEditor.DoubleItems = base.ContentData.Items;
			doubleEditor.AddItemLabel = MILATOR.Wordwall.Localization.Resources.ContentGuessTheWordAddItem;
			doubleEditor.MaxItemCount = maxItemCount;
			doubleEditor.IndexType = IndexEnum.Ordinal;
			doubleEditor.Title = MILATOR.Wordwall.Localization.Resources.ContentGuessTheWordTitle;
		}

		public override void Prune()
		{
			// Images are cleared from all items before the base prune runs.
			PruneAllDoubleImages();
			base.Prune();
		}

		public override ValidityEnum ValidityStatus
		{
			get
			{
				ValidityEnum maximumCharactersPerItemValidityStatus = GetMaximumCharactersPerItemValidityStatus(200);
				if (maximumCharactersPerItemValidityStatus != 0)
				{
					return maximumCharactersPerItemValidityStatus;
				}
				// The same local is reused to hold the second check's result.
				maximumCharactersPerItemValidityStatus = GetMinimumItemsValidityStatus(1);
				if (maximumCharactersPerItemValidityStatus != 0)
				{
					return maximumCharactersPerItemValidityStatus;
				}
				// The range status is returned as it is, including when the range is met.
				return GetItemRangeValidityStatus(1, maxItemCount);
			}
		}

		public override bool MakeEntryModesCompatibleWithData()
		{
			// Only the phrase column's mode is passed, with None in the second slot, so the clue
			// column's mode plays no part here.
			return EntryModeHelper.MakeCompatibleWith(phrasesEntryMode, EntryModeEnum.None, base.ContentData);
		}
	}
}
