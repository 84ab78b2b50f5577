/*
 * Creates a rank webgame interface, passing along the isArbitary flag it was given at
 * construction, and reports a relative chip panel.
 */
using MILATOR.Response.Webgame.Interface;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface
{
    internal class RankWebgameInterfaceBehaviour : SilentBehaviour, IWebgameInterfaceBehaviour
    {
        /// <summary>
        /// Set once by the constructor and passed unchanged to every interface this class creates.
        /// </summary>
        private readonly bool isArbitary;

        public RankWebgameInterfaceBehaviour(bool isArbitary)
        {
            this.isArbitary = isArbitary;
        }

        public WebgameInterface CreateInterface()
        {
            return new RankWebgameInterface(isArbitary);
        }

        public ChipPanelEnum ChipPanelMode
        {
            get { return ChipPanelEnum.Relative; }
        }
    }
}
