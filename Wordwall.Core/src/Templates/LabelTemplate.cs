/*
 * Configures an editor for one high-quality image with up to 20 labels typed as equations or text,
 * with pins enabled, and validates that content. Validation requires the image. It also requires
 * that XY values are set on all labels or on none.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Core.Templates.Validity;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.TextAndNumber;
using System;

namespace MILATOR.Wordwall.Core.Templates
{
	public class LabelTemplate : Template
	{
		private const EntryModeEnum EntryMode = EntryModeEnum.EquationOrText;

		private const int MaxItemCount = 20;

		/// <summary>
		/// Below this label count, a missing image blocks conversion as well as progress.
		/// </summary>
		private const int MinItemCountWhenConverting = 3;

		public override int TemplateId => Label;

		protected override Type ContentDataType => typeof(SingleWithImageData);

		public override Type ContentEditorType => typeof(ISingleWithImageEditor);

		public override void ConfigureContentEditor(IContentEditor editor)
		{
			ISingleWithImageEditor singleWithImageEditor = (ISingleWithImageEditor)editor;
			singleWithImageEditor.ContentData = base.ContentData;
			singleWithImageEditor.Items = ((SingleWithImageData)base.ContentData).SingleItems;
			singleWithImageEditor.ImageItem = ((SingleWithImageData)base.ContentData).ImageItem;
			singleWithImageEditor.ImageTitle = MILATOR.Wordwall.Localization.Resources.ContentLabelSetImage;
			singleWithImageEditor.ItemsTitle = MILATOR.Wordwall.Localization.Resources.ContentLabelSetLabels;
			singleWithImageEditor.EntryMode = EntryMode;
			singleWithImageEditor.MaxItemCount = MaxItemCount;
			singleWithImageEditor.AddItemLabel = MILATOR.Wordwall.Localization.Resources.ContentLabelAddItem;
			singleWithImageEditor.ImageBank = ImageBankEnum.HighQuality;
			singleWithImageEditor.IndexType = IndexEnum.Ordinal;
			singleWithImageEditor.EnablePins = true;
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
				// More than 20 labels blocks both progress and conversion, and no message is set.
				if (((SingleWithImageData)base.ContentData).SingleItems.Count > MaxItemCount)
				{
					return ValidityEnum.BlockProgressAndConversion;
				}
				SingleWithImageData singleWithImageData = (SingleWithImageData)base.ContentData;
				// When the image is missing, the message is always set, but the severity depends
				// on the label count. With 2 labels the result is BlockProgressAndConversion; with
				// 5 labels it is BlockProgress.
				if (singleWithImageData.ImageItem.Image == null)
				{
					base.ValidityError = MILATOR.Wordwall.Localization.Resources.MessageValidationImageRequired;
					if (((SingleWithImageData)base.ContentData).SingleItems.Count < MinItemCountWhenConverting)
					{
						return ValidityEnum.BlockProgressAndConversion;
					}
					return ValidityEnum.BlockProgress;
				}
				// XY set on some items but not all blocks progress. XY on none of them or on all
				// of them passes.
				if (singleWithImageData.HasAnyXY && !singleWithImageData.HasAllXY)
				{
					base.ValidityError = MILATOR.Wordwall.Localization.Resources.ContentLabelAllOrNothing;
					return ValidityEnum.BlockProgress;
				}
				return ValidityEnum.OK;
			}
		}

		public override bool MakeEntryModesCompatibleWithData()
		{
			// Only the label mode is passed; the second slot is None.
			return EntryModeHelper.MakeCompatibleWith(EntryMode, EntryModeEnum.None, base.ContentData);
		}
	}
}
