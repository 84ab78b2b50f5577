/*
 * Supplies a new PowerOffWordpadInterface each time one is requested and reports
 * ChipPanelEnum.None as the chip panel mode. It has no other behaviour.
 */
using MILATOR.Wordwall.Core.Interface.Wordpad2;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.Interface
{
    class NoGameWordpadInterfaceBehaviour : SilentBehaviour, IWordpadInterfaceBehaviour
    {
        public WordwallWordpadInterface CreateInterface()
        {
            return new PowerOffWordpadInterface();
        }

        public ChipPanelEnum ChipPanelMode
        {
            get { return ChipPanelEnum.None; }
        }
    }
}
