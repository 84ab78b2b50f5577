/*
 * Assembles the behaviour set shared by player-response opinion games on top of the base opinion
 * game. The constructor creates one results store and one in-progress tracker, and
 * InitializeBehaviours hands these same instances to the gesture, toolbar and submit behaviours. A
 * submission handled by the submit behaviour therefore lands in the state that the hold, swipe,
 * restart and reveal behaviours also hold. Subclasses call base.InitializeBehaviours first and
 * then add their own input-specific behaviours.
 */
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Input;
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
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectPanel;

namespace MILATOR.Wordwall.Core.Games.Opinion
{
    using ContentDatas;

    internal abstract class PlayerOpinionGame : OpinionGame
    {
        /// <summary>
        /// There is one results instance for the game's lifetime, and it is readonly so the hold,
        /// swipe, restart, reveal and submit behaviours built below all keep the same object.
        /// </summary>
        protected readonly MatchedResults results;
        protected readonly InProgressTracker tracker;

        protected PlayerOpinionGame()
        {
            this.results = new MatchedResults();
            this.tracker = new InProgressTracker();
        }

        protected override void InitializeBehaviours()
        {
            // Runs the base chain first so the hover removal below applies after everything the
            // base registered is in place.
            base.InitializeBehaviours();

            AddBehaviour(new OpinionSortObjectPanelBehaviour(), BuildContextEnum.Host);
            AddBehaviour(new OpinionObjectPanelBehaviour(), BuildContextEnum.Webgame);
            AddBehaviour(new ChipBaysBuildBehaviour(), BuildContextEnum.Host);
            AddBehaviour(new MirrorFrontOnBackBuildBehaviour(), BuildContextEnum.Host);
            AddBehaviour(new ZeroOnFrontBottomBuildBehaviour(), BuildContextEnum.Host);
            AddBehaviour(new TileSidedBuildBehaviour(SidedEnum.Double), BuildContextEnum.Host);

            // Input
            RemoveBehaviour(typeof(HoverToHighlightGestureInputBehaviour));
            // Both gestures get the shared results, and the swipe gesture also gets the tracker,
            // so they see the same state the submit behaviour receives.
            AddBehaviour(new HoldToShowMatchedChipsGestureBehaviour(this.results, ShowMatchedChipsEnum.Labels));
            AddBehaviour(new SwipeToRevealListGestureBehaviour(this.results, this.tracker));

            // Toolbar
            AddBehaviour(new TimerRestartToolBehaviour());
            AddBehaviour(new InProgressRestartToolBehaviour(this.tracker));
            AddBehaviour(new MatchedRestartableRestartToolBehaviour(this.results, MatchedRevealEnum.VoteCount));
            AddBehaviour(new MatchedRevealAnswersToolBehaviour(this.results, this.tracker, MatchedRevealEnum.VoteCount));

            // Misc
            var log = new OpinionLogBehaviour();
            AddBehaviour(log);
            AddBehaviour(new AtSidePlayerStartBehaviour());

            AddBehaviour(new OpinionPlayerSubmitBehaviour(this.results, log, this.tracker));
        }
    }
}
