/*
 * Shows the tick graphic blinking and moves the game on once the blink is done. The blink unit
 * sends app report 1 when its wait ends, and ProcessAppReport turns that index into the game's
 * next command.
 */
using System;
using MILATOR.Response.Wordpad.Device;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units.JoypadAnswer;

namespace MILATOR.Wordwall.Core.Interface.Wordpad2.Pages.JoypadAnswer
{
    class TickGraphicWordpadInterfacePage : WordwallWordpadInterfacePage
    {
        public override void AddPageDependentUnits()
        {
            // The page blinks the shared tick sprite with a duration of 12. The tick unit must
            // already exist, as ListRequiredInterfaceUnits declares.
            TickGraphicWordpadInterfaceUnit graphic = (TickGraphicWordpadInterfaceUnit)FindPageIndependentUnit(typeof(TickGraphicWordpadInterfaceUnit));
            AddDependentUnit(new BlinkAnimationWordpadInterfaceUnit(graphic.Tick, 12));
        }


        protected override Type[] ListRequiredInterfaceUnits()
        {
            return new Type[] { typeof(TickGraphicWordpadInterfaceUnit) };
        }


        public override void ProcessAppReport(IWordpadGame game, WordpadDeviceNode node, int index)
        {
            switch (index)
            {
                // next
                case 1:
                    game.OnWordpadCommandNext(node.WordpadPlayer);
                    break;
            }

            // Base handling still runs for every index, including 1.
            base.ProcessAppReport(game, node, index);
        }
    }
}
