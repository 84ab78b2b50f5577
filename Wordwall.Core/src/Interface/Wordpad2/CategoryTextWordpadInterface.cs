/*
 * Sets up a wordpad interface by registering two units that are the same on every page: a
 * dashboard unit labelled with the localized submit and next strings, and a chip unit.
 */
using MILATOR.Response.Wordpad.Interface.Units;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.PowerOff;
using MILATOR.Wordwall.Core.Registers;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Response.Wordpad.Device;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2
{
    public class CategoryTextWordpadInterface : WordwallWordpadInterface
    {
        #region CreateInterface (override)

        protected override void CreatePageIndependentInterfaceUnits()
        {
            // Both key-status arguments are Visible, so both dashboard keys this unit controls are
            // shown. The null and the three booleans are passed as they stand.
            AddPageIndependentUnit(new DashboardWordpadInterfaceUnit(Resources.WordpadHandsetSubmit, Resources.WordpadHandsetNext,
                null, false, false, true, DashboardWordpadInterfaceUnit.KeyStatusEnum.Visible,
                DashboardWordpadInterfaceUnit.KeyStatusEnum.Visible));
            AddPageIndependentUnit(new JustChipWordpadInterfaceUnit());
        }

        #endregion
    }
}
