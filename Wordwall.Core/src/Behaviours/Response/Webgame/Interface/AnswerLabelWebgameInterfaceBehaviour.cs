/*
 * Gives answer-label games their webgame interface. Each CreateInterface call returns a new
 * AnswerLabelWebgameInterface, and ChipPanelMode always reports Relative.
 */
using MILATOR.Response.Webgame.Game;
using MILATOR.Response.Webgame.Interface;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface
{
    class AnswerLabelWebgameInterfaceBehaviour : SilentBehaviour, IWebgameInterfaceBehaviour
    {
        public WebgameInterface CreateInterface()
        {
            return new AnswerLabelWebgameInterface();
        }

        public ChipPanelEnum ChipPanelMode
        {
            get { return ChipPanelEnum.Relative; }
        }
    }
}
