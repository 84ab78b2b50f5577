/*
 * Builds the sketch brainstorm interface, passing it the submit limit option's value at the moment
 * CreateInterface runs. GetOptions returns that same option object, so a value set through it
 * reaches the next interface created. Chip panel placement is absolute.
 */
using MILATOR.Response.Webgame.Interface;
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.View;
using System.Collections.Generic;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface
{
    internal class SketchBrainstormWebgameInterfaceBehaviour : SilentBehaviour, IWebgameInterfaceBehaviour
    {
        public WebgameInterface CreateInterface()
        {
            return new SketchBrainstormWebgameInterface(submitLimit.Value);
        }

        public override IEnumerable<GameOption> GetOptions()
        {
            return new GameOption[] { submitLimit };
        }

        private readonly SpinGameOption submitLimit = new SpinGameOption(Properties.Xml.SubmitLimitProperty);

        public ChipPanelEnum ChipPanelMode { get { return ChipPanelEnum.Absolute; } }
    }
}
