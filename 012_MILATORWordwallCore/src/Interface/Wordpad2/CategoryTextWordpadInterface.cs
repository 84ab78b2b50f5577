using MILATOR.Response.Wordpad.Interface.Units;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.PageSpecific;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Responses;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Display.Wrappers;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Responses.Dynamic;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Powerdown;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.PowerOff;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.PowerOff.Printer;
using MILATOR.Wordwall.Core.Registers;
using MILATOR.Response.Wordpad.GameTypes;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Response.Wordpad.Interface.Message;
using MILATOR.Response.Wordpad.Interface.Lamp;
using MILATOR.Response.Wordpad.Interface.Key.Fixed;
using MILATOR.Response.Wordpad.Device;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Display.Layouts;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Display.Items;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Display.StandardItems;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2
{
    /// <summary>
    /// Handset interface that shows, on every page, a dashboard with visible Submit and Next keys,
    /// plus the chip unit.
    /// </summary>
    public class CategoryTextWordpadInterface : WordwallWordpadInterface
    {
        #region CreateInterface (override)

        protected override void CreatePageIndependentInterfaceUnits()
        {
            // These units are added on every page, in this order, whatever page is showing.
            AddPageIndependentUnit(new DashboardWordpadInterfaceUnit(Resources.WordpadHandsetSubmit, Resources.WordpadHandsetNext,
                null, false, false, true, DashboardWordpadInterfaceUnit.KeyStatusEnum.Visible,
                DashboardWordpadInterfaceUnit.KeyStatusEnum.Visible));
            AddPageIndependentUnit(new JustChipWordpadInterfaceUnit());
        }

        #endregion
    }
}
