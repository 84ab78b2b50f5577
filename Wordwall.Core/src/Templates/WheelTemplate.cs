/*
 * Configures a single-list editor for items that accept equations, text or images, and validates
 * the list. ConfigureContentEditor passes the template's item list directly to the editor.
 * ValidityStatus accepts 3 to 50 items through the base range check.
 * MakeEntryModesCompatibleWithData pairs the entry mode with None for the unused second column.
 */
using System;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Core.Templates.Validity;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.TextAndNumber;

namespace MILATOR.Wordwall.Core.Templates
{
    public partial class WheelTemplate : Template
    {
        /// <summary>
        /// An instance field rather than a constant; both ConfigureContentEditor and
        /// MakeEntryModesCompatibleWithData read it.
        /// </summary>
        private EntryModeEnum entryMode = EntryModeEnum.EquationOrTextAndImage;
        private const int maxItemCount = 50;
        
        public override int TemplateId
        {
            get
            {
                return Wheel;
            }
        }

        protected override Type ContentDataType
        {
            get { return typeof(SingleData); }
        }

        public override Type ContentEditorType
        {
            get { return typeof(ISingleEditor); }
        }

        public override void ConfigureContentEditor(IContentEditor editor)
        {
            var ed = (ISingleEditor) editor;
            ed.ContentData = ContentData;
            ed.Items = ContentData.Items;
            ed.EntryMode = entryMode;
            ed.MaxItemCount = maxItemCount;
            ed.Title = null;
            ed.IndexType = IndexEnum.None;
            ed.AddItemLabel = Resources.ContentWheelAddItem;
            ed.ImageBank = ImageBankEnum.MediumQuality;
        }

        public override ValidityEnum ValidityStatus
        {
            get
            {
                // For example, 2 items fail the minimum of 3, and 51 items fail the cap of 50.
                return GetItemRangeValidityStatus(3, maxItemCount);
            }
        }

        public override bool MakeEntryModesCompatibleWithData()
        {
            return EntryModeHelper.MakeCompatibleWith(entryMode,
                                                        EntryModeEnum.None,
                                                        ContentData);
        }
    }
}
