/*
 * Wordpad group game: after the shared player group setup it adds a label poll build step, player
 * registration on submit and its zone map, a group wordpad interface, a group zone map and a
 * wordpad restart tool.
 */
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit;
using MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.Interface;
using MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.Tools;
using MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.ZoneMap;

namespace MILATOR.Wordwall.Core.Games.Group
{
    internal class WordpadGroupGame : PlayerGroupGame
    {
        public override int ListRanking { get { return 5; } }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            AddBehaviour(new LabelPollBuildBehaviour());
            AddBehaviour(new RegistrationPlayerSubmitBehaviour());
            AddBehaviour(new RegistrationZoneMapBehaviour(true, true));
            AddBehaviour(new GroupWordpadInterfaceBehaviour());
            AddBehaviour(new GroupZoneMapBehaviour());
            AddBehaviour(new WordpadRestartToolBehaviour());
        }

        public override int InternalGameId { get { return 5; } }
    }
}
