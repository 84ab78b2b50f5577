/*
 * Sets up the seating activity, whose data holds a list of names and a list of places and which
 * cannot be shared. ValidityStatus checks the cap of 40 names, then requires at least two places
 * and two names, then asks for confirmation when names outnumber places. Content from the
 * OldSeating template is imported by scaling each item's two position values down by 100.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Core.Templates.Validity;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.TextAndNumber;

namespace MILATOR.Wordwall.Core.Templates
{
    public class SeatingTemplate : Template
    {
        private const int MaxItemCount = 40;
        private const EntryModeEnum EntryMode = EntryModeEnum.TextAndImage;
        public override int TemplateId { get { return Seating; } }
        protected override System.Type ContentDataType { get { return typeof(SeatingData); } }
        public override bool IsShareable { get { return false; } }

        public override ValidityEnum ValidityStatus
        {
            get
            {
                var data = (SeatingData)ContentData;
                var nameCount = data.NameItems.Count;
                var placeCount = data.PlaceItems.Count;

                // Only names are capped. Too many names blocks both progress and conversion, and
                // this is tested before the minimums.
                if (nameCount > MaxItemCount)
                    return ValidityEnum.BlockProgressAndConversion;

                if (placeCount < 2)
                {
                    ValidityError = Resources.MessageValidationMinimumPlaces.Replace("{0}", "2");
                    return ValidityEnum.BlockProgress;
                }

                if (nameCount < 2)
                {
                    ValidityError = Resources.MessageValidationMinimumNames.Replace("{0}", "2");
                    return ValidityEnum.BlockProgress;
                }

                // With 5 names and 3 places, the message gets 5 for {0} and 3 for {1}, and the
                // user must confirm before going on.
                if (nameCount > placeCount)
                {
                    ValidityError = Resources.MessageValidationNamesAndPlaces
                        .Replace("{0}", nameCount.ToString()).Replace("{1}", placeCount.ToString());
                    return ValidityEnum.RequiresConfirmation;
                }

                return ValidityEnum.OK;
            }
        }

        public override bool MakeEntryModesCompatibleWithData()
        {
            return EntryModeHelper.MakeCompatibleWith(EntryMode, EntryModeEnum.None, ContentData);
        }

        public override System.Type ContentEditorType
        {
            get { return typeof(ISeatingEditor); }
        }

        public override void ConfigureContentEditor(IContentEditor editor)
        {
            var seatingEditor = (ISeatingEditor)editor;

            seatingEditor.ImageBank = ImageBankEnum.MediumQuality;
            seatingEditor.ContentData = ContentData;
            seatingEditor.Items = ContentData.Items;
            seatingEditor.EntryMode = EntryMode;
            seatingEditor.MaxItemCount = MaxItemCount;
            seatingEditor.Title = null;
            seatingEditor.IndexType = IndexEnum.Ordinal;
            seatingEditor.AddItemLabel = Resources.ContentSeatingAddItem;
        }

        public override bool CanImport(int templateId)
        {
            switch (templateId)
            {
                case OldSeating: return true;
                default: return false;
            }
        }

        public override void ConvertImportedData(int templateId)
        {
            switch (templateId)
            {
                case OldSeating:
                    var data = (SeatingData)ContentData;
                    // Names and places are converted in the same way, one list after the other.
                    ConvertPositionData(data.NameItems);
                    ConvertPositionData(data.PlaceItems);
                    return;
                default: throw new System.NotSupportedException();
            }
        }

        /// <summary>
        /// Each item must have at least two sub-items holding integer text: the first is read as
        /// the row and the second as the column. int.Parse throws on any other text. Integer
        /// division drops the remainder, so 250 becomes 2 and 99 becomes 0.
        /// </summary>
        private void ConvertPositionData(IEnumerable<Item> items)
        {
            foreach (var item in items)
            {
                var row = int.Parse(item.Items[0].Text);
                var col = int.Parse(item.Items[1].Text);

                item.Items[0].Text = (row / 100).ToString();
                item.Items[1].Text = (col / 100).ToString();
            }
        }
    }
}
