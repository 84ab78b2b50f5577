/*
 * Webgame poll graph game: it keeps the whole PollGraphGame setup and adds a poll webgame
 * interface and simple tile rendering after it.
 */
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Render;

namespace MILATOR.Wordwall.Core.Games.Graph
{
    internal class WebgamePollGraphGame : PollGraphGame
    {
        public override int InternalGameId { get { return 2; } }

        public override int ListRanking { get { return 2; } }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            AddBehaviour(new PollSimpleWebgameInterfaceBehaviour());
            AddBehaviour(new SimpleTileRenderBehaviour());
        }
    }
}
