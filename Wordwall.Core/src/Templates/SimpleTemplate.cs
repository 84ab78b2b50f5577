/*
 * Template for a single list of items, stored as SingleData and edited through an ISingleEditor.
 * ConfigureContentEditor gives that editor the content data, its items, the EquationOrTextAndImage
 * entry mode and the item limit, along with titles and labels. Validity requires between 2 and
 * maxItemCount items. Data may be imported from the Pickup, Stack and Connect templates, and
 * ConvertImportedData then reshapes Pickup data while leaving the other two as they are.
 */
using System;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Core.Templates.Validity;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.Collections;

namespace MILATOR.Wordwall.Core.Templates
{
    public class SimpleTemplate : Template
    {
        /// <summary>
        /// Used both as the editor's item limit and as the upper bound in the validity check, so
        /// changing it changes both.
        /// </summary>
        const int maxItemCount = 50;

        const EntryModeEnum entryMode = EntryModeEnum.EquationOrTextAndImage;

        public override int TemplateId
        {
            get
            {
                return Simple;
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
            // Throws InvalidCastException when the editor is not an ISingleEditor.
            ISingleEditor simpleEditor = (ISingleEditor)editor;

            simpleEditor.ContentData = ContentData;
            simpleEditor.Items = ContentData.Items;

            simpleEditor.EntryMode = entryMode;
            simpleEditor.MaxItemCount = maxItemCount;

            simpleEditor.Title = Resources.ContentSimpleTitle;
            simpleEditor.IndexType = Toolbox.TextAndNumber.IndexEnum.Ordinal;
            simpleEditor.AddItemLabel = Resources.ContentSimpleAddItem;
            simpleEditor.ImageBank = ImageBankEnum.MediumQuality;

        }

        public override ValidityEnum ValidityStatus
        {
            // Passes 2 as the minimum and maxItemCount as the upper bound to the range check.
            get { return GetItemRangeValidityStatus(2, maxItemCount); }
        }

        /// <summary>
        /// All templates should be textual or visual.
        /// </summary>
        public override bool MakeEntryModesCompatibleWithData()
        {
            // Uses the template's fixed entry mode together with EntryModeEnum.None.
            return EntryModeHelper.MakeCompatibleWith(entryMode, EntryModeEnum.None, ContentData);
        }

        public override bool CanImport(int templateId)
        {
            // Only these three template ids can be imported; any other id returns false.
            switch (templateId)
            {
                case Pickup: // anagram
                case Stack: // words
                case Connect:
                    return true;
            }

            return false;
        }

        public override void ConvertImportedData(int templateId)
        {
            if (templateId == Pickup)
            {
                // temporaryArray refers to the same list as ContentData.Items, so the second
                // item's child items are read before Clear empties it. At least two items are
                // needed, or the [1] index throws. For example, items A and B with B holding X and
                // Y leave just X and Y.
                var temporaryArray = ContentData.Items;
                var correctArray = temporaryArray[1].Items;
                ContentData.Items.Clear();
                ContentData.Items.AddRange(correctArray);
                return;
            }

            //images and text will import fine
            if (templateId == Stack || templateId == Connect)
                return;
            
            // Ids that CanImport rejects reach this line and throw NotImplementedException.
            throw new NotImplementedException();
        }
    }
}
