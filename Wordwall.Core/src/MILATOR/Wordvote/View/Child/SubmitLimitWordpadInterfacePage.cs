/*
 * Shows a message page built from a localized text with the submission limit filled in, and it
 * declares no required interface units.
 */
using System;
using MILATOR.Response.Wordpad.Device;
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Response.Wordpad.Interface.Font;
using MILATOR.Response.Wordpad.Interface.Units;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units;

namespace MILATOR.Wordvote.View.Child
{
  public class SubmitLimitWordpadInterfacePage : MILATOR.Wordwall.Core.Interface.Wordpad2.Pages.WordwallWordpadInterfacePage
  {
    private int submissionLimit;

    public SubmitLimitWordpadInterfacePage( int submissionLimit )
      : base()
    {
      this.submissionLimit = submissionLimit;
    }

    public override void AddPageDependentUnits()
    {
      // The literal "{0}" is swapped in with Replace rather than string.Format, so any other
      // braces in the resource text stay as they are. A limit of 3 inserts "3".
      base.AddDependentUnit( new MessageWordpadInterfaceUnit( MILATOR.Wordwall.Localization.Resources.WordpadHandsetTextLimitReached.Replace( "{0}", submissionLimit.ToString() ), false, FontSizeEnum.Medium, ColourEnum.Black ) );
    }

    protected override Type[] ListRequiredInterfaceUnits()
    {
      return null;
    }
  }
}
