/*
 * Webgame group game: after the shared player group setup it adds a group webgame interface and
 * single-sided tile rendering with labels.
 */
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Render;

namespace MILATOR.Wordwall.Core.Games.Group
{
    internal class WebgameGroupGame : PlayerGroupGame
    {
        public override int ListRanking { get { return 4; } }


        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            AddBehaviour(new GroupWebgameInterfaceBehaviour());
            AddBehaviour(new SingleSidedTileWithLabelsRenderBehaviour());
        }

        public override int InternalGameId { get { return 6; } }
    }
}
