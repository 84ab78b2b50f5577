/*
 * Builds the handset interface for text entry. It adds a dashboard with submit and special key
 * labels, with both key statuses set to visible, and a chip unit, both page-independent.
 */
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Text;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.PowerOff;
using MILATOR.Response.Wordpad.Interface;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2
{
  public class TextWordpadInterface : WordwallWordpadInterface
  {
    protected override void CreatePageIndependentInterfaceUnits()
    {
      this.AddPageIndependentUnit( new DashboardWordpadInterfaceUnit( Localization.Resources.WordpadHandsetSubmit, Localization.Resources.WordpadHandsetSpecial, null, false, false, false, DashboardWordpadInterfaceUnit.KeyStatusEnum.Visible, DashboardWordpadInterfaceUnit.KeyStatusEnum.Visible ) );
      this.AddPageIndependentUnit( new JustChipWordpadInterfaceUnit() );
    }
  }
}
