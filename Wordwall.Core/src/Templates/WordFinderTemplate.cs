/*
 * Describes a template with no content: its data type is NoData, it is not shareable, and validity
 * is always OK. ContentEditorType returns null and ConfigureContentEditor does nothing.
 * MakeEntryModesCompatibleWithData reports success without changing anything.
 */
using System;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Core.Templates.Validity;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.TextAndNumber;

namespace MILATOR.Wordwall.Core.Templates
{
    public partial class WordFinderTemplate : Template
    {
        public override int TemplateId
        {
            get
            {
                return WordFinder;
            }
        }

        protected override Type ContentDataType
        {
            get { return typeof(NoData); }
        }

        public override bool IsShareable
        {
            get { return false; }
        }

        public override bool MakeEntryModesCompatibleWithData()
        {
            return true;
        }

        public override ValidityEnum ValidityStatus
        {
            get { return ValidityEnum.OK; }
        }

        public override Type ContentEditorType
        {
            // Callers receive null here rather than an editor type.
            get { return null; }
        }

        public override void ConfigureContentEditor(IContentEditor editor)
        {
        }
    }
}
