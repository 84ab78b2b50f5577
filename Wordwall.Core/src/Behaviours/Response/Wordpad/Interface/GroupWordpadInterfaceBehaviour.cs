/*
 * Builds the group interface from the game's content items, handing it the item texts as an answer
 * array ordered by item index. It reports Relative as its chip panel mode, unlike the other
 * interface behaviours here, which report Absolute.
 */
using MILATOR.Wordwall.Core.Behaviours.Tool;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Interface.Wordpad2;
using MILATOR.Wordwall.Core.Properties;
using MILATOR.Wordwall.Toolbox.Xml;
using MILATOR.Wordwall.Core.View;
using System;
using MILATOR.Wordwall.Core.Games;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.Interface
{
    class GroupWordpadInterfaceBehaviour : SilentBehaviour, IWordpadInterfaceBehaviour
    {
        public WordwallWordpadInterface CreateInterface()
        {
            // The array is sized by item count and filled by each item's Index. An Index of Count
            // or more throws IndexOutOfRangeException, and a duplicate Index leaves some other
            // slot null.
            var answers = new string[Game.ContentData.Items.Count];

            foreach (Item item in Game.ContentData.Items)
            {
                // Position in the array comes from Index, not from the order of the item
                // collection.
                answers[item.Index] = item.Text.StripTags();
            }

            return new GroupWordpadInterface(answers);
        }

        public ChipPanelEnum ChipPanelMode
        {
            get { return ChipPanelEnum.Relative; }
        }
    }
}
