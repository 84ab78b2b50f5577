/*
 * A concrete ranking game that keeps the player ranking behaviours and adds wordpad registration,
 * zone map, interface and restart behaviours, with a fixed list ranking and game id.
 */
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit;
using MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.Interface;
using MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.Tools;
using MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.ZoneMap;
using MILATOR.Wordwall.Core.ContentDatas;

namespace MILATOR.Wordwall.Core.Games.Rank
{
    internal class WordpadRankGame : PlayerRankGame
    {
        public override int ListRanking => 5;
        public override int InternalGameId => 5;

        protected override void InitializeBehaviours()
        {
            // Base first, so isArbitary is set and the shared rank behaviours exist before the
            // wordpad ones are added.
            base.InitializeBehaviours();
            AddBehaviour(new RegistrationPlayerSubmitBehaviour());
            AddBehaviour(new RegistrationZoneMapBehaviour(true, true));
            AddBehaviour(new RankWordpadInterfaceBehaviour());
            AddBehaviour(new RankZoneMapBehaviour());
            AddBehaviour(new WordpadRestartToolBehaviour());
        }
    }
}
