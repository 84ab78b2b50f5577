/*
 * Registers the units shared by every page of the poll interface: a dashboard and the power-off
 * chip unit.
 */
namespace MILATOR.Wordwall.Core.Interface.Wordpad2
{
  using MILATOR.Response.Wordpad.Interface.Units;
  using MILATOR.Wordwall.Core.Interface.Wordpad2.Helpers;
  using MILATOR.Wordwall.Core.Interface.Wordpad2.Units;
  using MILATOR.Wordwall.Localization;

  /// <summary>
  ///  A frame class to manage the Poll Wordpad interface
  /// </summary>
  public class PollWordpadInterface : WordwallWordpadInterface
  {
    protected override void CreatePageIndependentInterfaceUnits()
    {
      // Unlike the joypad dashboard, the submit label is null, the instruction text goes in the
      // third argument, and both key statuses are Hidden.
      AddPageIndependentUnit(new DashboardWordpadInterfaceUnit(null, null, Resources.WordpadHandsetPollInstruction, true, false, false, DashboardWordpadInterfaceUnit.KeyStatusEnum.Hidden, DashboardWordpadInterfaceUnit.KeyStatusEnum.Hidden));
      AddPageIndependentUnit(new Units.PowerOff.JustChipWordpadInterfaceUnit());
    }
  }
}
