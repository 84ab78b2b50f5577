/*
 * Builds the categorised text brainstorm interface from the game's content items and two spin
 * options. CreateInterface reads the current values of the same option objects that GetOptions
 * exposes. It passes every item's text with its tags stripped, in item order, together with the
 * item count.
 */
using MILATOR.Response.Webgame.Interface;
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.View;
using System.Collections.Generic;
using MILATOR.Wordwall.Toolbox.Xml;
using MILATOR.Wordwall.Core.ContentDatas;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface
{
    internal class CategoryTextBrainstormWebgameInterfaceBehaviour : SilentBehaviour, IWebgameInterfaceBehaviour
    {
        public WebgameInterface CreateInterface()
        {
            int itemsCount = Game.ContentData.Items.Count;

            var strippedTexts = new System.Collections.Generic.List<string>();
            foreach (Item o in Game.ContentData.Items)
            {
                strippedTexts.Add(o.Text.StripTags());
            }

            // The character limit comes first and the submit limit second, the reverse of the
            // order the plain text brainstorm interface takes.
            return new TextCategoryBrainstormWebgameInterface(maxChars.Value, submitLimit.Value, itemsCount, strippedTexts);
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
