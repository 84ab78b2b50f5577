/*
 * Sets up an opinion template whose content is a TwinData with two lists: the items to be rated
 * (up to 30, entered as text, equation or image) and the descriptors that make up the rating scale
 * (up to 10, text only). ConfigureContentEditor gives both lists to a twin editor.
 * ConfigureContentToolbar attaches an autofill toolbar that offers ready-made descriptor scales
 * from descriptorAutoFill. ValidityStatus checks the lists against the same limits the editor is
 * given. Both configure methods and ValidityStatus cast ContentData to TwinData, so they throw
 * InvalidCastException if the content is of any other type.
 */
using System;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Core.Templates.ContentToolbars;
using MILATOR.Wordwall.Core.Templates.Validity;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.TextAndNumber;


namespace MILATOR.Wordwall.Core.Templates
{
	public class OpinionTemplate : Template
	{
		/// <summary>
		/// Descriptor limit, passed to the editor as MaxItemCount2 and checked in ValidityStatus,
		/// so the editor cap and the validity rule stay in step; the longest numbered autofill
		/// series also has exactly 10 entries.
		/// </summary>
		private const int maxDescriptorCount = 10;
		/// <summary>
		/// Item limit, used both as the editor's MaxItemCount1 and as the upper bound in
		/// ValidityStatus; content with 31 items is reported as BlockProgressAndConversion.
		/// </summary>
		private const int maxItemCount = 30;
		/// <summary>
		/// Entry mode for the rated items; it is given to the editor as side 1 and is the first
		/// mode passed to EntryModeHelper.MakeCompatibleWith.
		/// </summary>
		private const EntryModeEnum itemEntryMode = EntryModeEnum.EquationOrTextAndImage;
		/// <summary>
		/// Descriptors are plain text; this is side 2 in the editor and the second mode passed to
		/// EntryModeHelper.MakeCompatibleWith.
		/// </summary>
		private const EntryModeEnum descriptorEntryMode = EntryModeEnum.Text;

		public override Int32 TemplateId { get { return Opinion; }}
		protected override Type ContentDataType { get { return typeof(TwinData); }}
		public override Type ContentEditorType { get { return typeof(ITwinEditor); }}
		/// <summary>
		/// Scales offered by the descriptor autofill toolbar: eight numbered series holding "1" up
		/// to "3" through "1" up to "10", then five named scales (agreement, like/dislike,
		/// good/bad, likelihood, quality), each with one series per size from 2 to 10 taken from
		/// localized resources, 53 series in all; every instance builds its own array.
		/// </summary>
		private readonly AutoFillSeries[] descriptorAutoFill = new[]
		{
			new AutoFillSeries { Title = Resources.ContentOpinionNumberedDescriptorTitle, Items = new[] { "1", "2", "3" } },
			new AutoFillSeries { Title = Resources.ContentOpinionNumberedDescriptorTitle, Items = new[] { "1", "2", "3", "4" } },
			new AutoFillSeries { Title = Resources.ContentOpinionNumberedDescriptorTitle, Items = new[] { "1", "2", "3", "4", "5" } },
			new AutoFillSeries { Title = Resources.ContentOpinionNumberedDescriptorTitle, Items = new[] { "1", "2", "3", "4", "5", "6" } },
			new AutoFillSeries { Title = Resources.ContentOpinionNumberedDescriptorTitle, Items = new[] { "1", "2", "3", "4", "5", "6", "7" } },
			new AutoFillSeries { Title = Resources.ContentOpinionNumberedDescriptorTitle, Items = new[] { "1", "2", "3", "4", "5", "6", "7", "8" } },
			new AutoFillSeries { Title = Resources.ContentOpinionNumberedDescriptorTitle, Items = new[] { "1", "2", "3", "4", "5", "6", "7", "8", "9" } },
			new AutoFillSeries { Title = Resources.ContentOpinionNumberedDescriptorTitle, Items = new[] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "10" } },
			new AutoFillSeries { Title = Resources.ContentOpinionAgreementDescriptorTitle, ItemList = Resources.ContentOpinionAgreementDescriptors2 },
			new AutoFillSeries { Title = Resources.ContentOpinionAgreementDescriptorTitle, ItemList = Resources.ContentOpinionAgreementDescriptors3 },
			new AutoFillSeries { Title = Resources.ContentOpinionAgreementDescriptorTitle, ItemList = Resources.ContentOpinionAgreementDescriptors4 },
			new AutoFillSeries { Title = Resources.ContentOpinionAgreementDescriptorTitle, ItemList = Resources.ContentOpinionAgreementDescriptors5 },
			new AutoFillSeries { Title = Resources.ContentOpinionAgreementDescriptorTitle, ItemList = Resources.ContentOpinionAgreementDescriptors6 },
			new AutoFillSeries { Title = Resources.ContentOpinionAgreementDescriptorTitle, ItemList = Resources.ContentOpinionAgreementDescriptors7 },
			new AutoFillSeries { Title = Resources.ContentOpinionAgreementDescriptorTitle, ItemList = Resources.ContentOpinionAgreementDescriptors8 },
			new AutoFillSeries { Title = Resources.ContentOpinionAgreementDescriptorTitle, ItemList = Resources.ContentOpinionAgreementDescriptors9 },
			new AutoFillSeries { Title = Resources.ContentOpinionAgreementDescriptorTitle, ItemList = Resources.ContentOpinionAgreementDescriptors10 },
			new AutoFillSeries { Title = Resources.ContentOpinionLikeDislikeDescriptorTitle, ItemList = Resources.ContentOpinionLikeDislikeDescriptors2 },
			new AutoFillSeries { Title = Resources.ContentOpinionLikeDislikeDescriptorTitle, ItemList = Resources.ContentOpinionLikeDislikeDescriptors3 },
			new AutoFillSeries { Title = Resources.ContentOpinionLikeDislikeDescriptorTitle, ItemList = Resources.ContentOpinionLikeDislikeDescriptors4 },
			new AutoFillSeries { Title = Resources.ContentOpinionLikeDislikeDescriptorTitle, ItemList = Resources.ContentOpinionLikeDislikeDescriptors5 },
			new AutoFillSeries { Title = Resources.ContentOpinionLikeDislikeDescriptorTitle, ItemList = Resources.ContentOpinionLikeDislikeDescriptors6 },
			new AutoFillSeries { Title = Resources.ContentOpinionLikeDislikeDescriptorTitle, ItemList = Resources.ContentOpinionLikeDislikeDescriptors7 },
			new AutoFillSeries { Title = Resources.ContentOpinionLikeDislikeDescriptorTitle, ItemList = Resources.ContentOpinionLikeDislikeDescriptors8 },
			new AutoFillSeries { Title = Resources.ContentOpinionLikeDislikeDescriptorTitle, ItemList = Resources.ContentOpinionLikeDislikeDescriptors9 },
			new AutoFillSeries { Title = Resources.ContentOpinionLikeDislikeDescriptorTitle, ItemList = Resources.ContentOpinionLikeDislikeDescriptors10 },
			new AutoFillSeries { Title = Resources.ContentOpinionGoodBadDescriptorTitle, ItemList = Resources.ContentOpinionGoodBadDescriptors2 },
			new AutoFillSeries { Title = Resources.ContentOpinionGoodBadDescriptorTitle, ItemList = Resources.ContentOpinionGoodBadDescriptors3 },
			new AutoFillSeries { Title = Resources.ContentOpinionGoodBadDescriptorTitle, ItemList = Resources.ContentOpinionGoodBadDescriptors4 },
			new AutoFillSeries { Title = Resources.ContentOpinionGoodBadDescriptorTitle, ItemList = Resources.ContentOpinionGoodBadDescriptors5 },
			new AutoFillSeries { Title = Resources.ContentOpinionGoodBadDescriptorTitle, ItemList = Resources.ContentOpinionGoodBadDescriptors6 },
			new AutoFillSeries { Title = Resources.ContentOpinionGoodBadDescriptorTitle, ItemList = Resources.ContentOpinionGoodBadDescriptors7 },
			new AutoFillSeries { Title = Resources.ContentOpinionGoodBadDescriptorTitle, ItemList = Resources.ContentOpinionGoodBadDescriptors8 },
			new AutoFillSeries { Title = Resources.ContentOpinionGoodBadDescriptorTitle, ItemList = Resources.ContentOpinionGoodBadDescriptors9 },
			new AutoFillSeries { Title = Resources.ContentOpinionGoodBadDescriptorTitle, ItemList = Resources.ContentOpinionGoodBadDescriptors10 },
			new AutoFillSeries { Title = Resources.ContentOpinionLikelihoodDescriptorTitle, ItemList = Resources.ContentOpinionLikelihoodDescriptors2 },
			new AutoFillSeries { Title = Resources.ContentOpinionLikelihoodDescriptorTitle, ItemList = Resources.ContentOpinionLikelihoodDescriptors3 },
			new AutoFillSeries { Title = Resources.ContentOpinionLikelihoodDescriptorTitle, ItemList = Resources.ContentOpinionLikelihoodDescriptors4 },
			new AutoFillSeries { Title = Resources.ContentOpinionLikelihoodDescriptorTitle, ItemList = Resources.ContentOpinionLikelihoodDescriptors5 },
			new AutoFillSeries { Title = Resources.ContentOpinionLikelihoodDescriptorTitle, ItemList = Resources.ContentOpinionLikelihoodDescriptors6 },
			new AutoFillSeries { Title = Resources.ContentOpinionLikelihoodDescriptorTitle, ItemList = Resources.ContentOpinionLikelihoodDescriptors7 },
			new AutoFillSeries { Title = Resources.ContentOpinionLikelihoodDescriptorTitle, ItemList = Resources.ContentOpinionLikelihoodDescriptors8 },
			new AutoFillSeries { Title = Resources.ContentOpinionLikelihoodDescriptorTitle, ItemList = Resources.ContentOpinionLikelihoodDescriptors9 },
			new AutoFillSeries { Title = Resources.ContentOpinionLikelihoodDescriptorTitle, ItemList = Resources.ContentOpinionLikelihoodDescriptors10 },
			new AutoFillSeries { Title = Resources.ContentOpinionQualityDescriptorTitle, ItemList = Resources.ContentOpinionQualityDescriptors2 },
			new AutoFillSeries { Title = Resources.ContentOpinionQualityDescriptorTitle, ItemList = Resources.ContentOpinionQualityDescriptors3 },
			new AutoFillSeries { Title = Resources.ContentOpinionQualityDescriptorTitle, ItemList = Resources.ContentOpinionQualityDescriptors4 },
			new AutoFillSeries { Title = Resources.ContentOpinionQualityDescriptorTitle, ItemList = Resources.ContentOpinionQualityDescriptors5 },
			new AutoFillSeries { Title = Resources.ContentOpinionQualityDescriptorTitle, ItemList = Resources.ContentOpinionQualityDescriptors6 },
			new AutoFillSeries { Title = Resources.ContentOpinionQualityDescriptorTitle, ItemList = Resources.ContentOpinionQualityDescriptors7 },
			new AutoFillSeries { Title = Resources.ContentOpinionQualityDescriptorTitle, ItemList = Resources.ContentOpinionQualityDescriptors8 },
			new AutoFillSeries { Title = Resources.ContentOpinionQualityDescriptorTitle, ItemList = Resources.ContentOpinionQualityDescriptors9 },
			new AutoFillSeries { Title = Resources.ContentOpinionQualityDescriptorTitle, ItemList = Resources.ContentOpinionQualityDescriptors10 },
		};

		/// <summary>
		/// Side 1 of the twin editor holds the rated items and side 2 the descriptors, and every
		/// setting below is given once per side.
		/// </summary>
		public override void ConfigureContentEditor(IContentEditor editor)
		{
			// Throws InvalidCastException unless the caller passes the editor type named by
			// ContentEditorType.
			var twinEditor = (ITwinEditor)editor;

			twinEditor.ContentData = ContentData;

			// Only the descriptor side gets a toolbar, which is why ConfigureContentToolbar can
			// assume it is always given an IAutofillToolbar.
			twinEditor.Toolbar1 = null;
			twinEditor.Toolbar2 = typeof(IAutofillToolbar);

			twinEditor.EntryMode1 = itemEntryMode;
			twinEditor.EntryMode2 = descriptorEntryMode;

			twinEditor.IndexType1 = IndexEnum.None;
			twinEditor.IndexType2 = IndexEnum.None;

			twinEditor.AddItemLabel1 = Resources.ContentOpinionAddItem;
			twinEditor.AddItemLabel2 = Resources.ContentOpinionAddDescriptor;

			twinEditor.MaxItemCount1 = maxItemCount;
			twinEditor.MaxItemCount2 = maxDescriptorCount;

			// The two sides are bound to PrimaryItems and SecondaryItems of the same TwinData that
			// was just assigned as ContentData.
			twinEditor.Items1 = ((TwinData)ContentData).PrimaryItems;
			twinEditor.Items2 = ((TwinData)ContentData).SecondaryItems;

			twinEditor.Title1 = Resources.ContentOpinionItems;
			twinEditor.Title2 = Resources.ContentOpinionDescriptors;

			// Only the item side's entry mode includes images, so this bank serves the rated
			// items.
			twinEditor.ImageBank = ImageBankEnum.MediumQuality;
		}

		/// <summary>
		/// The index argument is ignored because the editor has just one toolbar, on the descriptor
		/// side; the cast throws if a different toolbar type is passed in.
		/// </summary>
		public override void ConfigureContentToolbar(IContentToolbar toolbar, Int32 index)
		{
			var autofillToolbar = (IAutofillToolbar)toolbar;

			autofillToolbar.ContentData = ContentData;
			// The toolbar works on the descriptor list, the same SecondaryItems list the editor
			// shows as side 2.
			autofillToolbar.Items = ((TwinData)ContentData).SecondaryItems;
			autofillToolbar.AutoFillSeries = descriptorAutoFill;
		}

		/// <summary>
		/// Descriptors are entered as text only, so images on the secondary side are removed here
		/// before the base prune runs.
		/// </summary>
		public override void Prune()
		{
			PruneSecondaryTwinImages();

			base.Prune();
		}

		/// <summary>
		/// Checks run in a fixed order and the first failure wins. For example, 31 items or 11
		/// descriptors gives BlockProgressAndConversion; 0 items gives BlockProgressAndConversion
		/// with the minimum-item message; 3 items and 1 descriptor gives BlockProgress; 3 items and
		/// 2 descriptors gives OK.
		/// </summary>
		public override ValidityEnum ValidityStatus
		{
			get
			{
				var twinData = (TwinData)ContentData;

				// The over-limit check returns before ValidityError is touched, so this path
				// leaves the message as it was.
				if (twinData.PrimaryItems.Count > maxItemCount ||
					 twinData.SecondaryItems.Count > maxDescriptorCount)
					return ValidityEnum.BlockProgressAndConversion;

				// Cleared first so that an OK result ends with an empty message.
				ValidityError = string.Empty;
				Boolean error = twinData.PrimaryItems.Count < 1;
				if (error)
				{
					ValidityError = Resources.MessageValidationMinimumItem;
					return ValidityEnum.BlockProgressAndConversion;
				}

				// Fewer than 2 descriptors only blocks progress, a weaker status than having no
				// items at all.
				error = twinData.SecondaryItems.Count < 2;
				if (error)
				{
					// The "{0}" placeholder is filled with "2", which must match the threshold in
					// the check above; change both together.
					ValidityError = Resources.MessageValidationMinimumDescriptors.Replace("{0}", "2");
					return ValidityEnum.BlockProgress;
				}

				return ValidityEnum.OK;
			}
		}

		/// <summary>
		/// Both sides' entry modes are passed, in item-then-descriptor order, and the helper's
		/// Boolean result is returned unchanged.
		/// </summary>
		public override Boolean MakeEntryModesCompatibleWithData()
		{
			return EntryModeHelper.MakeCompatibleWith(itemEntryMode, descriptorEntryMode, ContentData);
		}
	}
}
