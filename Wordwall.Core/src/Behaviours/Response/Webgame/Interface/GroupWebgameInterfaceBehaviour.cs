/*
 * Builds a group webgame interface sized to the largest group in the content and reports a
 * relative chip panel.
 */
using MILATOR.Response.Webgame.Interface;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface
{
    internal class GroupWebgameInterfaceBehaviour : SilentBehaviour, IWebgameInterfaceBehaviour
    {
        /// <summary>
        /// Takes the highest item count among the content's groups. For example, groups of 3, 5 and
        /// 2 items give 5, and content with no groups gives 0.
        /// </summary>
        public WebgameInterface CreateInterface()
        {
            int sizeOfGroups = 0;
            foreach (var item in Game.ContentData.Items)
            {
                if (item.Items.Count > sizeOfGroups) sizeOfGroups = item.Items.Count;
            }

            return new GroupWebgameInterface(sizeOfGroups);
        }

        public ChipPanelEnum ChipPanelMode
        {
            get { return ChipPanelEnum.Relative; }
        }
    }
}
