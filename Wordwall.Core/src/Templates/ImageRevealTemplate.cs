/*
 * Configures an editor that pairs one high-quality image with up to 50 words typed as equations or
 * text, with pins turned off, and validates that content. The editor receives both the word list
 * and the image item from the same content data. Validation checks, in order, the word limit, that
 * some word text is present, that the image is set, and that there are at least four words.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Core.Templates.Validity;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.TextAndNumber;
using System;

namespace MILATOR.Wordwall.Core.Templates
{
	public class ImageRevealTemplate : Template
	{
		private const EntryModeEnum entryMode = EntryModeEnum.EquationOrText;

		private const int maxItemCount = 50;

		protected override Type ContentDataType => typeof(SingleWithImageData);

		public override int TemplateId => ImageReveal;

		public override Type ContentEditorType => typeof(ISingleWithImageEditor);

		public override void ConfigureContentEditor(IContentEditor editor)
		{
			ISingleWithImageEditor singleWithImageEditor = (ISingleWithImageEditor)editor;
			singleWithImageEditor.ContentData = base.ContentData;
			singleWithImageEditor.Items = ((SingleWithImageData)base.ContentData).SingleItems;
			singleWithImageEditor.ImageItem = ((SingleWithImageData)base.ContentData).ImageItem;
			singleWithImageEditor.ImageTitle = MILATOR.Wordwall.Localization.Resources.ContentImageRevealImage;
			singleWithImageEditor.ItemsTitle = MILATOR.Wordwall.Localization.Resources.ContentImageRevealWords;
			singleWithImageEditor.EntryMode = entryMode;
			singleWithImageEditor.MaxItemCount = maxItemCount;
			singleWithImageEditor.AddItemLabel = MILATOR.Wordwall.Localization.Resources.ContentImageRevealAdd;
			singleWithImageEditor.ImageBank = ImageBankEnum.HighQuality;
			singleWithImageEditor.IndexType = IndexEnum.Ordinal;
			singleWithImageEditor.EnablePins = false;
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
				// Too many words blocks both progress and conversion, and no message is set.
				if (((SingleWithImageData)base.ContentData).SingleItems.Count > maxItemCount)
				{
					return ValidityEnum.BlockProgressAndConversion;
				}
				// When there is no text at all, the message reuses the four-item minimum, and
				// conversion is blocked as well as progress.
				if (!EntryModeHelper.IsTextPresent(((SingleWithImageData)base.ContentData).SingleItems))
				{
					base.ValidityError = MILATOR.Wordwall.Localization.Resources.MessageValidationMinimumItems.Replace("{0}", "4");
					return ValidityEnum.BlockProgressAndConversion;
				}
				// The image is read from the first top-level item, while the word count below
				// comes from the child items of the second top-level item.
				if (!base.ContentData.Items[0].HasImage)
				{
					base.ValidityError = MILATOR.Wordwall.Localization.Resources.MessageValidationNeedImage;
					return ValidityEnum.BlockProgress;
				}
				// Three words, for example, block both progress and conversion with the same
				// four-item message.
				if (base.ContentData.Items[1].Items.Count < 4)
				{
					base.ValidityError = MILATOR.Wordwall.Localization.Resources.MessageValidationMinimumItems.Replace("{0}", "4");
					return ValidityEnum.BlockProgressAndConversion;
				}
				return ValidityEnum.OK;
			}
		}

		public override bool MakeEntryModesCompatibleWithData()
		{
			return EntryModeHelper.MakeCompatibleWith(entryMode, EntryModeEnum.None, base.ContentData);
		}
	}
}
