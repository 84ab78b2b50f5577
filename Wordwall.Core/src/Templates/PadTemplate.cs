/*
 * Declares a pad activity with no content editor: ContentEditorType is null,
 * ConfigureContentEditor throws NotSupportedException, validity is always OK, and entry-mode
 * reconciliation returns false without touching the data.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Core.Templates.Validity;

namespace MILATOR.Wordwall.Core.Templates
{
    public class PadTemplate : Template
    {
        public override int TemplateId { get { return Pad; } }
        protected override System.Type ContentDataType { get { return typeof(NoWithSingleData); } }
        public override System.Type ContentEditorType { get { return null; } }
        public override void ConfigureContentEditor(IContentEditor editor) { throw new System.NotSupportedException(); }
        public override ValidityEnum ValidityStatus { get { return ValidityEnum.OK; } }

        public override bool MakeEntryModesCompatibleWithData() { return false; }
    }
}
