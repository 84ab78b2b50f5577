/*
 * Supplies a new JoypadWordpadInterface each time one is requested and reports a Relative chip
 * panel mode. It has no other behaviour.
 */
using MILATOR.Wordwall.Core.Interface.Wordpad2;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.Interface
{
    class JoypadWordpadInterfaceBehaviour : SilentBehaviour, IWordpadInterfaceBehaviour
    {
        public WordwallWordpadInterface CreateInterface()
        {
            return new JoypadWordpadInterface();
        }

        public ChipPanelEnum ChipPanelMode
        {
            get { return ChipPanelEnum.Relative; }
        }
    }
}
