/*
 * Sets up a spider template over TreeData: the first top-level item acts as the title, and its
 * children form the tree that the editor edits. The nesting, total item and sibling limits are
 * given to the editor and checked again in ValidityStatus, where any breach blocks both progress
 * and conversion. Empty content stays usable but cannot be converted.
 */
using System;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Core.Templates.Validity;
using MILATOR.Wordwall.Toolbox.TextAndNumber;


namespace MILATOR.Wordwall.Core.Templates
{
	public class SpiderTemplate : Template
	{
		/// <summary>
		/// Passed to the editor as MaxTotalItemCount and compared against TreeData.TotalItemCount
		/// in ValidityStatus.
		/// </summary>
		private const Int32 maxTotalItemCount = 100;
		private const Int32 maxMaximumNesting = 8;
		private const Int32 maxSiblings = 10;
		/// <summary>
		/// Passed to the editor and to EntryModeHelper.MakeCompatibleWith as the only entry mode,
		/// with None for the second side.
		/// </summary>
		private EntryModeEnum entryMode = EntryModeEnum.EquationOrText;

		public override Int32 TemplateId { get { return Spider; }}
		protected override Type ContentDataType { get { return typeof(TreeData); }}
		public override Type ContentEditorType { get { return typeof(ISpiderEditor); }}

		public override void ConfigureContentEditor(IContentEditor editor)
		{
			var spiderEditor = (ISpiderEditor)editor;

			// Makes sure a root item exists before Items[0] is read below; empty data gains one
			// blank root, which becomes the title.
			if (ContentData.Items.Count == 0)
				ContentData.Items.Add(new Item());

			spiderEditor.ContentData = ContentData;
			spiderEditor.Items = ContentData.Items[0].Items;
			spiderEditor.TitleItem = ContentData.Items[0];

			spiderEditor.EntryMode = entryMode;
			spiderEditor.MaxMaximumNesting = maxMaximumNesting;
			spiderEditor.MaxTotalItemCount = maxTotalItemCount;
			spiderEditor.MaxSiblings = maxSiblings;

			spiderEditor.IndexType = IndexEnum.None;
			spiderEditor.ImageBank = ImageBankEnum.DontUse;
		}

		public override void Prune()
		{
			PruneTreeImages();

			base.Prune();
		}

		/// <summary>
		/// Nesting, total count and sibling limits are checked in that order, and each breach
		/// returns BlockProgressAndConversion. IsEmpty is tested only after all three pass.
		/// </summary>
		public override ValidityEnum ValidityStatus
		{
			get
			{
				var maximumNesting = ((TreeData)ContentData).MaximumNesting;
				if (maximumNesting > maxMaximumNesting)
					return ValidityEnum.BlockProgressAndConversion;
				var totalItemCount = ((TreeData)ContentData).TotalItemCount;
				if (totalItemCount > maxTotalItemCount)
					return ValidityEnum.BlockProgressAndConversion;
				// This local shadows the constant of the same name, which is why the comparison
				// names the constant through the class.
				var maxSiblings = ((TreeData)ContentData).MaxSiblings;
				if (maxSiblings > SpiderTemplate.maxSiblings)
					return ValidityEnum.BlockProgressAndConversion;
				if (ContentData.IsEmpty)
					return ValidityEnum.OKButBlockConversion;


				return ValidityEnum.OK;
			}
		}

		public override Boolean MakeEntryModesCompatibleWithData()
		{
			return EntryModeHelper.MakeCompatibleWith(entryMode, EntryModeEnum.None, ContentData);
		}
	}
}
