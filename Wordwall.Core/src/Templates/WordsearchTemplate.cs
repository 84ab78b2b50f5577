/*
 * Configures a single-list editor of plain-text words without images, and validates the words.
 * Prune drops single-item images before base pruning. ValidityStatus checks in order and returns
 * the first failure: 2 to 30 words, no word longer than 20 characters once tags are stripped, and
 * finally the letters-only check. Each earlier check must return OK before the next one runs.
 */
using System;
using System.Linq;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Core.Templates.Validity;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.TextAndNumber;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.Templates
{
    public partial class WordsearchTemplate : Template
    {
        private const int maxItemCount = 30;
        private const EntryModeEnum entryMode = EntryModeEnum.SimpleText;
		
        public override int TemplateId
        {
            get
            {
                return Wordsearch;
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
            ed.Title = Resources.GameWordsearchContentTitle;
            ed.IndexType = IndexEnum.None;
            ed.AddItemLabel = Resources.ContentWordsearchAddItem;
			// Images are disabled in the editor, which matches Prune removing single-item images.
			ed.ImageBank = ImageBankEnum.DontUse;
        }

        public override bool MakeEntryModesCompatibleWithData()
        {
            return EntryModeHelper.MakeCompatibleWith(entryMode, EntryModeEnum.None, ContentData);
        }

        public override void Prune()
        {
            // Single-item images are removed first, then the base pruning runs.
            PruneSingleImages();
            base.Prune();
        }

        public override ValidityEnum ValidityStatus
        {
            get
            {
                var result = GetItemRangeValidityStatus(2, maxItemCount);
                if (result != ValidityEnum.OK)
                {
                    return result;
                }
                // Runs only once the item count is within range.
                var lengthOfWordValidityStatus = GetLengthOfWordValidityStatus(20);
                if (lengthOfWordValidityStatus != ValidityEnum.OK)
                {
                    return lengthOfWordValidityStatus;
                }
                return GetOnlyLettersValidityStatus();
            }
        }
        
        /// <summary>
        /// Sets ValidityError and returns BlockProgress if any item's tag-stripped Text is longer
        /// than maxLength. For example, with a limit of 20, a 21-letter word fails.
        /// </summary>
        private ValidityEnum GetLengthOfWordValidityStatus(int maxLength)
        {
            var items = this.ContentData.Items;
            bool hasExceed = items.Any(w => w.Text.StripTags().Length > maxLength);
            if (hasExceed)
            {
                // The limit is formatted into the localized message, so the user sees the number
                // 20.
                ValidityError = string.Format(Resources.MessageValidationMaximumCharacters, maxLength);
                return ValidityEnum.BlockProgress;
            }
            else
            {
                return ValidityEnum.OK;
            }
        }
    }
}
