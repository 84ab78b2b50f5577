/*
 * A handset interface whose only page-independent unit is a JustChipWordpadInterfaceUnit.
 */
using MILATOR.Response.Wordpad.Game;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Pages.Joypad;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.PowerOff;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2
{
    public class PowerOffWordpadInterface : WordwallWordpadInterface
    {
        protected override void CreatePageIndependentInterfaceUnits()
        {
            AddPageIndependentUnit(new JustChipWordpadInterfaceUnit());
        }
    }
}
