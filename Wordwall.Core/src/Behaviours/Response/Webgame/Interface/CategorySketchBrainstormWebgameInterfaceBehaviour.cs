/*
 * Builds the web players' sketch brainstorm interface from the game's content items and one game
 * option. The submit limit is exposed through GetOptions so it can be set, and its current value
 * is read each time CreateInterface runs, along with the item count and each item's plain text.
 */
using System.Collections.Generic;
using System.Linq;
using MILATOR.Response.Webgame.Interface;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface
{
    /// <summary>
    /// Gives web players the sketch brainstorm interface with a page for each category, titled with its plain text.
    /// </summary>
    class CategorySketchBrainstormWebgameInterfaceBehaviour : SilentBehaviour, IWebgameInterfaceBehaviour
    {
        private readonly SpinGameOption submitLimit = new SpinGameOption(Properties.Xml.SubmitLimitProperty);

        public override IEnumerable<GameOption> GetOptions()
        {
            return new GameOption[] { submitLimit };
        }

        public WebgameInterface CreateInterface()
        {
            // Null text becomes an empty string before tags are stripped, so every item still
            // yields one title and the list length matches the item count.
            return new SketchCategoryBrainstormWebgameInterface(submitLimit.Value, Game.ContentData.Items.Count, Game.ContentData.Items.Select(i => (i.Text ?? string.Empty).StripTags()).ToList());
        }

        public ChipPanelEnum ChipPanelMode
        {
            get { return ChipPanelEnum.Absolute; }
        }
    }
}
