/*
 * Configures a two-column editor of equation questions and floating-point answers, with no image
 * bank and a maths toolbar, and requires 2 to 50 items. The editor and the toolbar are handed the
 * same content data and item list, so either one edits what validation and pruning later read.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Core.Templates.ContentToolbars;
using MILATOR.Wordwall.Core.Templates.Validity;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.TextAndNumber;
using System;

namespace MILATOR.Wordwall.Core.Templates
{
	public class MathsTemplate : Template
	{
		private const int MaxItemCount = 50;

		private const EntryModeEnum EntryMode1 = EntryModeEnum.Equation;

		private const EntryModeEnum EntryMode2 = EntryModeEnum.Float;

		public override int TemplateId => Maths;

		protected override Type ContentDataType => typeof(DoubleData);

		public override Type ContentEditorType => typeof(IDoubleEditor);

		public override void ConfigureContentEditor(IContentEditor editor)
		{
			IDoubleEditor doubleEditor = (IDoubleEditor)editor;
			// The toolbar type set here must match the cast in ConfigureContentToolbar, which
			// throws InvalidCastException for any other toolbar.
			doubleEditor.Toolbar = typeof(IMathsToolbar);
			doubleEditor.ContentData = base.ContentData;
			doubleEditor.DoubleItems = base.ContentData.Items;
			doubleEditor.EntryMode1 = EntryMode1;
			doubleEditor.EntryMode2 = EntryMode2;
			doubleEditor.Heading1 = MILATOR.Wordwall.Localization.Resources.ContentMathsQuestion;
			doubleEditor.Heading2 = MILATOR.Wordwall.Localization.Resources.ContentMathsAnswer;
			doubleEditor.MaxItemCount = MaxItemCount;
			doubleEditor.IndexType = IndexEnum.Ordinal;
			doubleEditor.ImageBank = ImageBankEnum.DontUse;
			doubleEditor.AddItemLabel = MILATOR.Wordwall.Localization.Resources.ContentFlipAddItem;
		}

		public override void ConfigureContentToolbar(IContentToolbar toolbar, int index)
		{
			// The index argument is ignored; every toolbar gets the whole item list.
			IMathsToolbar mathsToolbar = (IMathsToolbar)toolbar;
			mathsToolbar.ContentData = base.ContentData;
			mathsToolbar.Items = base.ContentData.Items;
		}

		public override void Prune()
		{
			// Images are cleared from all items first, in line with the editor using no image
			// bank.
			PruneAllDoubleImages();
			base.Prune();
		}

		public override ValidityEnum ValidityStatus
		{
			get
			{
				return GetItemRangeValidityStatus(2, MaxItemCount);
			}
		}

		public override bool MakeEntryModesCompatibleWithData()
		{
			return EntryModeHelper.MakeCompatibleWith(EntryMode1, EntryMode2, base.ContentData);
		}
	}
}
