/*
 * A graph variant that adds only a graph data build step to the inherited behaviours, passing
 * false where the poll variant passes true.
 */
using MILATOR.Wordwall.Core.Behaviours.Build;

namespace MILATOR.Wordwall.Core.Games.Graph.Results
{
    internal class ResultsGraphGame : GraphGame
    {
        public override int InternalGameId { get { return 3; } }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();
            AddBehaviour(new GraphDataBuildBehaviour(graphData, false));
        }

        public override int ListRanking { get { return 0; } }
    }
}
