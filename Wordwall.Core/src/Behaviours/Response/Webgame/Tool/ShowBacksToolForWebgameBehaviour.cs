/*
 * Extends the show-backs tool. After the base run, and only when a webgame interface exists, it
 * reports HoverTowardBack with position -1.
 */
using MILATOR.Response.Webgame.Interface;
using MILATOR.Wordwall.Core.Behaviours.Tool;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Tool
{
    class ShowBacksToolForWebgameBehaviour : ShowBacksToolBehaviour
    {
        public override void Run()
        {
            base.Run();

            if (Game.WebgameInterface != null)
            {
                Game.WebgameInterface.OnWebgameEventGameObjectStatus(-1, Webgames.Shared.ObjectStatusEnum.HoverTowardBack);
            }
        }
    }
}
