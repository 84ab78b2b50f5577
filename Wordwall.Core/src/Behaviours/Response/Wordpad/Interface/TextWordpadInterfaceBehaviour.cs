/*
 * Returns a new TextWordpadInterface on each call and reports the Absolute chip panel mode,
 * without reading any game state.
 */
using MILATOR.Wordwall.Core.Behaviours.Tool;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Interface.Wordpad2;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Core.Properties;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.Interface
{
    class TextWordpadInterfaceBehaviour : SilentBehaviour, IWordpadInterfaceBehaviour
    {
        /// <summary>
        /// Nothing is cached, so every caller gets its own instance.
        /// </summary>
        public WordwallWordpadInterface CreateInterface()
        {
            return new TextWordpadInterface();
        }

        public ChipPanelEnum ChipPanelMode
        {
            get { return ChipPanelEnum.Absolute; }
        }
    }
}
