/*
 * Assembles the player-response ranking game on top of RankGame. It relies on
 * RankGame.InitializeBehaviours having set isArbitary from the content data, so the base call must
 * come first. That flag then picks the shuffling of the list panels, the reveal mode of the
 * restart and reveal tools, the log, and the submit behaviour's settings. One results store and
 * one in-progress tracker are created in the constructor and handed to the gesture, toolbar and
 * submit behaviours so they all share the same objects.
 */
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Log;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.Gesture;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerStart;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.Tool;
using MILATOR.Wordwall.Core.Behaviours.Response.Tool;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
using MILATOR.Wordwall.Core.Behaviours.Zoom;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Toolbox.TextAndNumber;

namespace MILATOR.Wordwall.Core.Games.Rank
{
    internal abstract class PlayerRankGame : RankGame
    {
        /// <summary>
        /// Private, so subclasses reach these only through the behaviours created here.
        /// </summary>
        private readonly MatchedResults results;
        private readonly InProgressTracker tracker;

        protected PlayerRankGame()
        {
            this.results = new MatchedResults();
            this.tracker = new InProgressTracker();
        }

        protected override void InitializeBehaviours()
        {
            // Must run before any use of isArbitary below because RankGame sets it there; without
            // it the flag keeps its default of false.
            base.InitializeBehaviours();
            // The host and web game builds get identical list panels; arbitrary lists keep their
            // starting order, fixed lists are shuffled.
            AddBehaviour(new ListSortObjectPanelBehaviour(LabelAlignEnum.Left, FaceEnum.Front, (isArbitary ? ShuffleEnum.DontShuffle : ShuffleEnum.Shuffle), IndexEnum.Rank), BuildContextEnum.Host);
            AddBehaviour(new ListSortObjectPanelBehaviour(LabelAlignEnum.Left, FaceEnum.Front, (isArbitary ? ShuffleEnum.DontShuffle : ShuffleEnum.Shuffle), IndexEnum.Rank), BuildContextEnum.Webgame);
            AddBehaviour(new ChipBaysBuildBehaviour(), BuildContextEnum.Host);

            AddBehaviour(new TileShapeBuildBehaviour(TileShapeEnum.Square), BuildContextEnum.Host);
            AddBehaviour(new MirrorFrontOnBackBuildBehaviour(), BuildContextEnum.Host);
            AddBehaviour(new ZeroOnFrontBottomBuildBehaviour(), BuildContextEnum.Host);
            AddBehaviour(new TileSidedBuildBehaviour(SidedEnum.Double), BuildContextEnum.Host);

            // Input
            AddBehaviour(new HoldToShowMatchedChipsGestureBehaviour(this.results, ShowMatchedChipsEnum.Labels));
            AddBehaviour(new SwipeToRevealListGestureBehaviour(this.results, this.tracker));

            // Toolbar
            var revealMode = isArbitary ? MatchedRevealEnum.RankingScore : MatchedRevealEnum.Markable;

            AddBehaviour(new TimerRestartToolBehaviour());
            AddBehaviour(new MatchedRestartableRestartToolBehaviour(this.results, revealMode));
            AddBehaviour(new MatchedRevealAnswersToolBehaviour(this.results, this.tracker, revealMode));

            // Misc
            var log = new RankLogBehaviour(isArbitary);
            AddBehaviour(log);
            AddBehaviour(new GroupedZoomBehaviour());
            AddBehaviour(new AtSidePlayerStartBehaviour());
            // Receives the shared results, tracker, flag and the log created above, so submission
            // handling works on the same objects the gestures and tools were given.
            AddBehaviour(new ListPlayerSubmitBehaviour(this.results, isArbitary, log, this.tracker));
        }
    }
}
