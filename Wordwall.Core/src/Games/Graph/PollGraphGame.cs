/*
 * Builds the shared setup for the poll variants of the graph game. Player submissions go into one
 * PollResults instance, which the log, the chip toggle tool, the submit handler and the page
 * behaviour all use. A chip position tracker, starting with chips in their bays, is shared by the
 * same toggle tool, submit handler and page. Subclasses call this setup and then add their own
 * interface behaviours.
 */
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Engine;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Log;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Page;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerStart;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.Tool;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Render;
using MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.Interface;
using MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.ZoneMap;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
using MILATOR.Wordwall.Core.Behaviours.Validity;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;

namespace MILATOR.Wordwall.Core.Games.Graph
{
    internal abstract class PollGraphGame : GraphGame
    {
        /// <summary>
        /// Each is created once per game instance in the constructor, so every behaviour given
        /// these fields works on the same objects for the whole game.
        /// </summary>
        readonly PollResults results;
        readonly PollStatusTracker status;
        readonly ChipPositionTracker chipToggleTracker;

        public PollGraphGame()
        {
            results = new PollResults();
            status = new PollStatusTracker();
            chipToggleTracker = new ChipPositionTracker(ChipPositionEnum.InBays);
        }

        public override int InternalGameId { get { return 2; } }

        public override int ListRanking { get { return 1; } }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            // The cast needs content of type DoubleWithLabelsData and throws InvalidCastException
            // for any other type. The item count is read once, here.
            AddBehaviour(new DemoSubmitChoiceEngineBehaviour(((DoubleWithLabelsData) ContentData).DoubleItems.Count));
            AddBehaviour(new GraphDataBuildBehaviour(graphData, true));
            AddBehaviour(new ChipBaysBuildBehaviour(), BuildContextEnum.Host);
            AddBehaviour(new GridObjectPanelBehaviour(BondingAllowedEnum.BondingAllowed, SidedEnum.Single, FaceEnum.Front, false, false), BuildContextEnum.Webgame);

            // Kept in a local because the same log instance is also passed to the submit behaviour
            // below.
            var pollLog = new PollLogBehaviour(results);
            AddBehaviour(pollLog);

            AddBehaviour(new MultiRestartToolBehaviour(
                             new TimerRestartToolBehaviour(),
                             new GraphRestartToolBehaviour(graphData)));
            AddBehaviour(new ToggleGraphChipsToolBehaviour(results, chipToggleTracker, status));

            AddBehaviour(new AtSidePlayerStartBehaviour());
            AddBehaviour(new GraphPollPlayerSubmitBehaviour(results, chipToggleTracker, pollLog));

            // The first argument is 4 when the inherited hasAllImages flag is set and 3 otherwise.
            AddBehaviour(new GraphPageBehaviour(hasAllImages ? 4 : 3, results, chipToggleTracker));
        }
    }
}
