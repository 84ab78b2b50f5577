/*
 * Registers the buzzer-mode units on a Wordwall wordpad interface. The
 * CreatePageIndependentInterfaceUnits override adds five page-independent units: normal, big and
 * small chip displays, a game-over unit and a power-off chip unit.
 */
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Pages;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2
{
    public class BuzzerWordpadInterface : WordwallWordpadInterface
    {



        protected override void CreatePageIndependentInterfaceUnits()
        {
            base.AddPageIndependentUnit(new Units.Buzzer.NormalChipWordpadInterfaceUnit());
            base.AddPageIndependentUnit(new Units.Buzzer.BigChipWordpadInterfaceUnit());
            base.AddPageIndependentUnit(new Units.Buzzer.SmallChipWordpadInterfaceUnit());
            base.AddPageIndependentUnit(new Units.JoypadAnswer.GameOverWordpadInterfaceUnit());
            base.AddPageIndependentUnit(new Units.PowerOff.JustChipWordpadInterfaceUnit());
        }
    }
}
