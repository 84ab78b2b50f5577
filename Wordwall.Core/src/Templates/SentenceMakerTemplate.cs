/*
 * Sets up a sentence maker template over a SingleData list of at most 30 simple-text items with no
 * image bank. ValidityStatus blocks both progress and conversion when there are too many items,
 * and blocks progress when any item exceeds 200 characters. Data can be imported only from
 * WordMaker, and the import rewrites each item as its tag-stripped characters, each followed by a
 * space.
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
	public class SentenceMakerTemplate : Template
	{
		private const int maxItemCount = 30;
		private const EntryModeEnum entryMode = EntryModeEnum.SimpleText;

		public override Int32 TemplateId { get { return SentenceMaker; }}
		protected override Type ContentDataType { get { return typeof(SingleData); }}
		public override Type ContentEditorType { get { return typeof(ISingleEditor); }}

		public override void ConfigureContentEditor(IContentEditor editor)
		{
			var singleEditor = (ISingleEditor)editor;

			singleEditor.ContentData = ContentData;
			singleEditor.Items = ContentData.Items;

			singleEditor.EntryMode = entryMode;
			singleEditor.MaxItemCount = maxItemCount;
			singleEditor.Title = null;
			singleEditor.IndexType = IndexEnum.None;
			singleEditor.AddItemLabel = Resources.ContentSimpleAddItem;
			singleEditor.ImageBank = ImageBankEnum.DontUse;
			// This later assignment replaces the null set above, so the editor ends up with this
			// title.
			singleEditor.Title = Resources.ContentSentenceMakerTitle;
		}

		public override void Prune()
		{
			PruneSingleImages();

			base.Prune();
		}

		public override ValidityEnum ValidityStatus
		{
			get
			{
				if (ContentData.Items.Count > maxItemCount)
					return ValidityEnum.BlockProgressAndConversion;

				// Only a BlockProgress result from the 200-character check is passed on; any other
				// result from it falls through to OK.
				if (GetMaximumCharactersPerItemValidityStatus(200) == ValidityEnum.BlockProgress)
					return ValidityEnum.BlockProgress;

				return ValidityEnum.OK;
			}
		}

		public override Boolean MakeEntryModesCompatibleWithData()
		{
			return EntryModeHelper.MakeCompatibleWith(entryMode, EntryModeEnum.None, ContentData);
		}

		/// <summary>
		/// ConvertImportedData throws for every other id, so it must only be called after this
		/// returns true.
		/// </summary>
		public override Boolean CanImport(Int32 templateId)
		{
			return templateId == WordMaker;
		}

		public override void ConvertImportedData(Int32 templateId)
		{
			// add spaces to digraphs for Sentence maker
			if (templateId == WordMaker)
			{
				foreach (Item item in ContentData.Items)
				{
					//codes to split digraphs.
					string spacedText = "";
					// Tags are removed first, then every character, including any existing space,
					// gets a space after it; "ship" becomes "s h i p " with a trailing space.
					string strippedText = item.Text.StripTags();
					foreach (char character in strippedText)
					{
						spacedText += character;
						spacedText += ' ';
					}
					item.Text = spacedText;
				}
			}
			else
				throw new NotImplementedException();
		}
	}
}
