/*
 * Registers the joypad interface's page-independent units by overriding the base interface's
 * creation hook. Units are added one after another: a grid-cursor unit, a dashboard with both key
 * statuses set to Hidden, a chip unit, then nine grid-line units, one per side, corner and centre.
 */
namespace MILATOR.Wordwall.Core.Interface.Wordpad2
{
    using Response.Wordpad.Interface;
    using Units;
    using Units.Joypad;
    using Units.PowerOff;

    public class JoypadWordpadInterface :
        WordwallWordpadInterface
    {
        #region Methods (1)

        // Protected Methods (1) 

        protected override void CreatePageIndependentInterfaceUnits()
        {
            this.AddPageIndependentUnit(new GridCursorsWordpadInterfaceUnit(false));
            // The three leading nulls and the flags are passed positionally, so the argument order
            // must match the dashboard constructor exactly.
            this.AddPageIndependentUnit(new DashboardWordpadInterfaceUnit(null, null, null, true, false, false, DashboardWordpadInterfaceUnit.KeyStatusEnum.Hidden, DashboardWordpadInterfaceUnit.KeyStatusEnum.Hidden));
            this.AddPageIndependentUnit(new JustChipWordpadInterfaceUnit());
            // All nine grid-line units get identical constructor arguments, so a change to these
            // values has to be repeated on each of the nine lines to keep them aligned.
            this.AddPageIndependentUnit(new GridLinesCenterWordpadInterfaceUnit(0, 0, 20, 20, 140, 88, 159, 108));
            this.AddPageIndependentUnit(new GridLinesTopWordpadInterfaceUnit(0, 0, 20, 20, 140, 88, 159, 108));
            this.AddPageIndependentUnit(new GridLinesBottomWordpadInterfaceUnit(0, 0, 20, 20, 140, 88, 159, 108));
            this.AddPageIndependentUnit(new GridLinesLeftWordpadInterfaceUnit(0, 0, 20, 20, 140, 88, 159, 108));
            this.AddPageIndependentUnit(new GridLinesRightWordpadInterfaceUnit(0, 0, 20, 20, 140, 88, 159, 108));
            this.AddPageIndependentUnit(new GridLinesTopLeftWordpadInterfaceUnit(0, 0, 20, 20, 140, 88, 159, 108));
            this.AddPageIndependentUnit(new GridLinesBottomLeftWordpadInterfaceUnit(0, 0, 20, 20, 140, 88, 159, 108));
            this.AddPageIndependentUnit(new GridLinesTopRightWordpadInterfaceUnit(0, 0, 20, 20, 140, 88, 159, 108));
            this.AddPageIndependentUnit(new GridLinesBottomRightWordpadInterfaceUnit(0, 0, 20, 20, 140, 88, 159, 108));
        }

        #endregion Methods
    }
}
