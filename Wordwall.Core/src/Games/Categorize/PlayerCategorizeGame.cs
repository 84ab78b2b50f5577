/*
 * Player-response categorize setup: one MatchedResults and one InProgressTracker are created per
 * game and passed to the log, player submission, hold and swipe gestures, the results tool and the
 * restart tool, so all of them share the same state. Host build behaviours are registered first.
 * Then the log is built on results before submission receives it, and finally the base restart
 * tool is swapped for a categorize-specific one.
 */
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Log;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.Gesture;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerStart;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.Tool;
using MILATOR.Wordwall.Core.Behaviours.Response.Tool;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;

namespace MILATOR.Wordwall.Core.Games.Categorize
{
    internal abstract class PlayerCategorizeGame : CategorizeGame
    {
        private readonly MatchedResults results;
        /// <summary>
        /// Both are readonly and created in the constructor, so they exist before
        /// InitializeBehaviours hands them out.
        /// </summary>
        private readonly InProgressTracker tracker;

        protected PlayerCategorizeGame()
        {
            results = new MatchedResults();
            tracker = new InProgressTracker();
        }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            AddBehaviour(new ChipBaysBuildBehaviour(), BuildContextEnum.Host);
            AddBehaviour(new ZeroOnFrontBottomBuildBehaviour(), BuildContextEnum.Host);
            AddBehaviour(new TileSidedBuildBehaviour(SidedEnum.Double), BuildContextEnum.Host);
            AddBehaviour(new MirrorFrontOnBackBuildBehaviour(), BuildContextEnum.Host);
            AddBehaviour(new TileShapeBuildBehaviour(TileShapeEnum.Square), BuildContextEnum.Host);

            // Built here on results; it has to exist before CategorizePlayerSubmitBehaviour below
            // receives it.
            log = new CategorizeLogBehaviour(results);
            AddBehaviour(log);
            AddBehaviour(new AtSidePlayerStartBehaviour());
            AddBehaviour(new CategorizePlayerSubmitBehaviour(results, log, tracker));
            AddBehaviour(new HoldToShowMatchedChipsGestureBehaviour(results, ShowMatchedChipsEnum.Labels));
            AddBehaviour(new SwipeToRevealCategorizeGestureBehaviour(results, tracker));
            AddBehaviour(new ShowCategorizeResultsToolBehaviour(results, tracker));

            // Replaces the MultiRestartToolBehaviour that CategorizeGame registered, which is why
            // base.InitializeBehaviours has to run first.
            ReplaceBehaviour(new RestartCategorizeToolBehaviour(results, tracker), typeof(MultiRestartToolBehaviour));
        }
    }
}
