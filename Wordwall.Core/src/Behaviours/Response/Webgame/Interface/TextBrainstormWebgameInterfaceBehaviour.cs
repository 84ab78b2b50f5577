/*
 * Builds the plain text brainstorm interface from two spin options, submit limit then maximum
 * characters, read at the moment CreateInterface runs. GetOptions hands out the same two option
 * objects, so values set through them reach the next interface created. Chip panel placement is
 * absolute.
 */
using MILATOR.Response.Webgame.Interface;
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.View;
using System.Collections.Generic;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface
{
    internal class TextBrainstormWebgameInterfaceBehaviour : SilentBehaviour, IWebgameInterfaceBehaviour
    {
        public WebgameInterface CreateInterface()
        {
            return new TextBrainstormWebgameInterface(submitLimit.Value, maxChars.Value);
        }

        public override IEnumerable<GameOption> GetOptions()
        {
            return new GameOption[] { submitLimit, maxChars };
        }

        private readonly SpinGameOption submitLimit = new SpinGameOption(Properties.Xml.SubmitLimitProperty);
        private readonly SpinGameOption maxChars = new SpinGameOption(Properties.Xml.MaxCharsProperty);

        public ChipPanelEnum ChipPanelMode { get { return ChipPanelEnum.Absolute; } }
    }
}
