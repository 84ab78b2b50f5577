/*
 * Builds the group variant of the Wordwall wordpad interface. The constructor keeps the group
 * names, and the override later passes them to a group unit. That unit is added as a
 * page-independent unit along with game-over, dashboard and power-off units.
 */
using System;
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Pages;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Group;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2
{
    public class GroupWordpadInterface : WordwallWordpadInterface
    {
        /// <summary>
        /// Group names as given to the constructor, kept without copying until the units are
        /// created.
        /// </summary>
        private String[] groups;

        public GroupWordpadInterface(String[] groups)
        {
            this.groups = groups;
        }

        protected override void CreatePageIndependentInterfaceUnits()
        {
            base.AddPageIndependentUnit(new GroupWordpadInterfaceUnit(this.groups));
            base.AddPageIndependentUnit(new Units.JoypadAnswer.GameOverWordpadInterfaceUnit());
            // The dashboard gets localized back, next and group-instruction texts, and both
            // special key statuses are set to Visible.
            base.AddPageIndependentUnit(new DashboardWordpadInterfaceUnit(Wordwall.Localization.Resources.WordpadHandsetBack, Wordwall.Localization.Resources.WordpadHandsetNext, Wordwall.Localization.Resources.WordpadHandsetGroupInstruction, true, true, true, DashboardWordpadInterfaceUnit.KeyStatusEnum.Visible, DashboardWordpadInterfaceUnit.KeyStatusEnum.Visible));
            base.AddPageIndependentUnit(new Units.PowerOff.JustChipWordpadInterfaceUnit());
        }

    }
}
