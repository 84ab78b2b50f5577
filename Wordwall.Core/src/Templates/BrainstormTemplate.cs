/*
 * Describes a game kind that needs no teacher content: its content is an empty NoData, it has no
 * editor type, it is never shareable, and it is always valid.
 */
using System;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates.ContentEditors;
using MILATOR.Wordwall.Core.Templates.Validity;

namespace MILATOR.Wordwall.Core.Templates
{
  public class BrainstormTemplate : Template
  {
    #region IContentTemplate Members

    public override int TemplateId
    {
      // Brainstorm is 17, so CalculateGlobalGameIds gives these games 17 × 20 = 340 plus their own
      // ids.
      get { return Brainstorm; }
    }

    protected override Type ContentDataType
    {
      get { return typeof(NoData); }
    }

    public override bool IsShareable { get { return false; } }

    public override Type ContentEditorType
    {
      get { return null; }
    }

    public override void ConfigureContentEditor(IContentEditor editor)
    {
    }

    public override bool MakeEntryModesCompatibleWithData()
    {
      return true;
    }
    public override ValidityEnum ValidityStatus
    {
      get { return ValidityEnum.OK; }
    }

    #endregion
  }
}
