/*
 * A concrete opinion game that keeps every behaviour from the player opinion base and adds wordpad
 * registration, zone map, interface and restart behaviours, with a fixed game id and list ranking.
 */
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit;
using MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.Interface;
using MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.Tools;
using MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.ZoneMap;
using MILATOR.Wordwall.Core.ContentDatas;

namespace MILATOR.Wordwall.Core.Games.Opinion
{
    internal class WordpadOpinionGame : PlayerOpinionGame
    {
        public override int InternalGameId => 4;

        public override int ListRanking => 5;

        protected override void InitializeBehaviours()
        {
            // Called first so the wordpad behaviours are added after the shared player ones.
            base.InitializeBehaviours();
            AddBehaviour(new RegistrationPlayerSubmitBehaviour());
            AddBehaviour(new RegistrationZoneMapBehaviour(true, true));
            AddBehaviour(new OpinionWordpadInterfaceBehaviour());
            AddBehaviour(new OpinionZoneMapBehaviour());
            AddBehaviour(new WordpadRestartToolBehaviour());
        }
    }
}
