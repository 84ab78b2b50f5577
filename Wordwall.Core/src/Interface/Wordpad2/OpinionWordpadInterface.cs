/*
 * Builds the handset interface for an opinion-scale round. It keeps the descriptor labels it is
 * given. When the base class asks for page-independent units, it registers a scale unit, a
 * game-over unit, a dashboard and a chip unit, which pages later find by type.
 */
using MILATOR.Response.Wordpad.Interface;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.JoypadAnswer;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Opinion;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.PowerOff;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.Text;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units;
using MILATOR.Wordwall.Localization;
using MILATOR.Response.Wordpad.Interface.Units;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2
{
    public class OpinionWordpadInterface : WordwallWordpadInterface
    {
        private readonly string[] descriptors;

        public OpinionWordpadInterface(string[] descriptors)
            : base()
        {
            this.descriptors = descriptors;
        }

        protected override void CreatePageIndependentInterfaceUnits()
        {
            // The scale unit accepts only 2 to 11 descriptors and throws ArgumentException for any
            // other count, so the array passed to the constructor must fall in that range.
            AddPageIndependentUnit(new OpinionWordpadInterfaceUnit(descriptors));
            AddPageIndependentUnit(new GameOverWordpadInterfaceUnit());
            // The dashboard gets submit, restart and opinion-instruction texts, and both keys
            // start visible. The opinion and rank pages look this unit up by type to draw the
            // player chip.
            AddPageIndependentUnit(new DashboardWordpadInterfaceUnit(Resources.WordpadHandsetSubmit, Resources.WordpadHandsetRestart, Resources.WordpadHandsetOpinionInstruction, true, false, true, DashboardWordpadInterfaceUnit.KeyStatusEnum.Visible, DashboardWordpadInterfaceUnit.KeyStatusEnum.Visible));
            AddPageIndependentUnit(new JustChipWordpadInterfaceUnit());
        }
    }
}
