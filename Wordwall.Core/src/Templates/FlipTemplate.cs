/*
 * Configures a two-column editor of front and back entries, where both sides accept equations,
 * text or images. ConfigureContentEditor gives the editor the template's item list directly, so
 * edits change the content in place. ValidityStatus accepts 2 to 50 items using the base range
 * check. MakeEntryModesCompatibleWithData passes the two column modes to EntryModeHelper.
 */
using System;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Core.Templates.Validity;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.TextAndNumber;

namespace MILATOR.Wordwall.Core.Templates
{
    public partial class FlipTemplate : Template
    {
        /// <summary>
        /// Shared by the editor's item cap and the upper bound of the validity range.
        /// </summary>
        private const int maxItemCount = 50;
        private const EntryModeEnum entryMode1 = EntryModeEnum.EquationOrTextAndImage;
        private const EntryModeEnum entryMode2 = EntryModeEnum.EquationOrTextAndImage;

        public override int TemplateId
        {
            get
            {
                return Flip;
            }
        }

        protected override Type ContentDataType
        {
            get { return typeof(DoubleData); }
        }

        public override Type ContentEditorType
        {
            get { return typeof(IDoubleEditor); }
        }

        public override void ConfigureContentEditor(IContentEditor editor)
        {
            var ed = (IDoubleEditor) editor;
            ed.ContentData = ContentData;
            // The editor receives the same Items list, not a copy made here.
            ed.DoubleItems = ContentData.Items;
            ed.EntryMode1 = entryMode1;
            ed.EntryMode2 = entryMode2;
            ed.Heading1 = Resources.ContentFlipFront;
            ed.Heading2 = Resources.ContentFlipBack;
            ed.MaxItemCount = maxItemCount;
            ed.IndexType = IndexEnum.None;
            ed.ImageBank = ImageBankEnum.MediumQuality;
            ed.AddItemLabel = Resources.ContentFlipAddItem;
            ed.Title = Resources.ContentFlipTitle;
        }

        public override ValidityEnum ValidityStatus
        {
            get
            {
                // For example, a single card fails the lower bound of 2, and 51 cards fail the
                // upper bound.
                return GetItemRangeValidityStatus(2, maxItemCount);
            }
        }

        public override bool MakeEntryModesCompatibleWithData()
        {
            return EntryModeHelper.MakeCompatibleWith(entryMode1,
                                                    entryMode2,
                                                    ContentData);
        }
    }
}
