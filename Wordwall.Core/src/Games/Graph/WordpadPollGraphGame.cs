/*
 * Wordpad poll graph game: after the shared poll setup it adds player registration on submit, a
 * registration zone map, a wordpad poll interface, a graph zone map and a graph poll build step.
 */
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit;
using MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.Interface;
using MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.ZoneMap;

namespace MILATOR.Wordwall.Core.Games.Graph
{
    internal class WordpadPollGraphGame : PollGraphGame
    {
        public override int InternalGameId { get { return 3; } }

        public override int ListRanking { get { return 3; } }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            AddBehaviour(new RegistrationPlayerSubmitBehaviour());
            AddBehaviour(new RegistrationZoneMapBehaviour(true, true));
            AddBehaviour(new PollWordpadInterfaceBehaviour());
            AddBehaviour(new GraphZoneMapBehaviour());
            AddBehaviour(new GraphPollBuildBehaviour());
        }
    }
}
