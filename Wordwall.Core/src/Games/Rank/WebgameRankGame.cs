/*
 * Web ranking game: after PlayerRankGame's behaviours it adds the rank webgame interface and
 * single-sided tile rendering with labels.
 */
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Render;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;

namespace MILATOR.Wordwall.Core.Games.Rank
{
    /// <summary>
    /// Web version of PlayerRankGame.
    /// </summary>
    class WebgameRankGame : PlayerRankGame
    {
        public override int InternalGameId
        {
            get { return (int)GameEnum.RankingWebgame; }
        }

        public override int ListRanking
        {
            get { return 4; }
        }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            // isArbitary is inherited from the base game and passed through unchanged, so the
            // interface gets the same setting the base game holds.
            AddBehaviour(new RankWebgameInterfaceBehaviour(isArbitary));
            AddBehaviour(new SingleSidedTileWithLabelsRenderBehaviour());
        }
    }
}
