/*
 * Builds a tap-answer interface whose keyboard kind is fixed at construction and whose case
 * sensitivity comes from a check option. CreateInterface collects each content item's Text1 with
 * tags stripped, in item order, so the word list has one entry per item.
 */
using MILATOR.Response.Webgame.Interface;
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.View;
using System.Collections.Generic;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface
{
    internal class TapAnswerWebgameInterfaceBehaviour : SilentBehaviour, IWebgameInterfaceBehaviour
    {
        private readonly TapKeyboardEnum keyboard;
        public TapAnswerWebgameInterfaceBehaviour(TapKeyboardEnum keyboard)
        {
            this.keyboard = keyboard;
        }

        public WebgameInterface CreateInterface()
        {
            var words = new List<string>();

            foreach (var item in Game.ContentData.Items)
            {
                // Text1 is read here rather than Text, and every item adds exactly one entry,
                // duplicates included.
                string text = item.Text1.StripTags();
                words.Add(text);
            }

            return new TapAnswerFlipWebgameInterface( caseSensitive.Value, keyboard, words);
        }

        public override IEnumerable<GameOption> GetOptions()
        {
            return new GameOption[] { caseSensitive };
        }

        private readonly CheckGameOption caseSensitive = new CheckGameOption(Properties.Xml.CaseSensitiveProperty);

        public ChipPanelEnum ChipPanelMode { get { return ChipPanelEnum.Relative; } }
    }
}
