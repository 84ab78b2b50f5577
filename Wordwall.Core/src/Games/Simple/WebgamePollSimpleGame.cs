/*
 * Web game form of the simple poll game: after the poll base behaviours it adds the poll web game
 * interface and then a simple tile renderer. Its id is 7 and its list ranking 6.
 */
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Render;

namespace MILATOR.Wordwall.Core.Games.Simple
{
    class WebgamePollSimpleGame : PollSimpleGame
    {
        public override int ListRanking
        {
            get { return 6; }
        }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();
            AddBehaviour(new PollSimpleWebgameInterfaceBehaviour());
            
            AddBehaviour(new SimpleTileRenderBehaviour());
        }

        public override int InternalGameId
        {
            get { return 7; }
        }
    }
}
