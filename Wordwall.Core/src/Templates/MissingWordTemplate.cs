/*
 * Edits a single block of marked-up text and validates the missing words taken from it. Each read
 * of ValidityStatus rebuilds the word information from the content data through MissingWordHelper,
 * so the result reflects the current text. The checks run in a fixed order, and the first failure
 * decides the result. Text with no words blocks conversion as well as progress. Duplicate markup
 * words, more than 100 words in total, or fewer than 2 or more than 20 markup words block progress
 * only.
 */
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Core.Templates.Validity;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.TextAndNumber;
using System;
using System.Linq;

namespace MILATOR.Wordwall.Core.Templates
{
	public class MissingWordTemplate : Template
	{
		private const int maxItemCount = 20;

		private const int maxGroupCount = 8;

		private const EntryModeEnum groupEntryMode = EntryModeEnum.SimpleText;

		private const EntryModeEnum itemEntryMode = EntryModeEnum.SimpleText;

		public override int TemplateId => MissingWord;

		protected override Type ContentDataType => typeof(SoloWithMarkupData);

		public override Type ContentEditorType => typeof(IMissingWordEditor);

		public override void ConfigureContentEditor(IContentEditor editor)
		{
			IMissingWordEditor missingWordEditor = (IMissingWordEditor)editor;
			missingWordEditor.ContentData = base.ContentData;
			// This editor is given only the content data and its solo item; no limits or labels
			// are set.
			missingWordEditor.SoloItem = ((SoloWithMarkupData)base.ContentData).SoloItem;
		}

		public override ValidityEnum ValidityStatus
		{
			get
			{
				MissingWordInfo missingWordInfo = MissingWordHelper.CreateWords((SoloWithMarkupData)base.ContentData);
				if (missingWordInfo.AllWords.Count == 0)
				{
					return ValidityEnum.BlockProgressAndConversion;
				}
				if (missingWordInfo.HasMarkupDuplicates)
				{
					base.ValidityError = MILATOR.Wordwall.Localization.Resources.MessageValidationNoDuplicates;
					return ValidityEnum.BlockProgress;
				}
				if (missingWordInfo.AllWords.Count > 100)
				{
					base.ValidityError = string.Format(MILATOR.Wordwall.Localization.Resources.MessageValidationMaximumWords, 100);
					return ValidityEnum.BlockProgress;
				}
				if (missingWordInfo.MarkupWords.Count > maxItemCount)
				{
					base.ValidityError = string.Format(MILATOR.Wordwall.Localization.Resources.MessageValidationMaximumItems, maxItemCount);
					return ValidityEnum.BlockProgress;
				}
				// For example, 40 words with one markup word fail here, while 40 words with 21
				// markup words fail the check above.
				if (missingWordInfo.MarkupWords.Count < 2)
				{
					base.ValidityError = string.Format(MILATOR.Wordwall.Localization.Resources.MessageValidationMinimumItems, 2);
					return ValidityEnum.BlockProgress;
				}
				return ValidityEnum.OK;
			}
		}

		public override bool MakeEntryModesCompatibleWithData()
		{
			return EntryModeHelper.MakeCompatibleWith(EntryModeEnum.SimpleText, EntryModeEnum.None, base.ContentData);
		}
	}
}
