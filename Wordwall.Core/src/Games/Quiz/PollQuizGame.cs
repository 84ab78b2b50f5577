/*
 * Builds the poll variant of the quiz game by layering build, page, gesture, toolbar, log and
 * submit behaviours over the base quiz set. One QuizResults and one PagedPollStatusTracker are
 * created per game. They are passed to the page, gesture, toolbar and submit behaviours, so a
 * submitted answer lands in the same objects the reveal and chip tools hold. The log instance is
 * likewise shared with the submit behaviour.
 */
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Log;
using MILATOR.Wordwall.Core.Behaviours.Page;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.Gesture;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerStart;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.Tool;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.Behaviours.Tool;

namespace MILATOR.Wordwall.Core.Games.Quiz
{
    internal abstract class PollQuizGame : QuizGame
    {
        protected readonly QuizResults results;
        protected readonly PagedPollStatusTracker status;

        protected PollQuizGame()
        {
            results = new QuizResults(false);
            status = new PagedPollStatusTracker();
        }

        protected override void InitializeBehaviours()
        {
            // Runs the base quiz set first so the IPageBehaviour removal below applies after those
            // behaviours are registered.
            base.InitializeBehaviours();
            //Build
            AddBehaviour(new TopLetterBuildBehaviour());
            AddBehaviour(new MirrorFrontOnBackBuildBehaviour());
            AddBehaviour(new ZeroOnBackBottomBuildBehaviour());
            AddBehaviour(new ChipBaysBuildBehaviour(),BuildContextEnum.Host);

            //Page
            RemoveBehaviour(typeof(IPageBehaviour));
            // Added after the IPageBehaviour removal above so it is not itself removed; it takes
            // the shared results and status.
            AddBehaviour(new PollQuizPageBehaviour(this.results, this.status));

            //Input
            AddBehaviour(new HoldToShowPollChipsGestureBehaviour(this.results));
            AddBehaviour(new SwipeToRevealPollGestureBehaviour(this.results, this.status));

            //Toolbar
            AddBehaviour(new ShowPollResultsToolBehaviour(this.results, this.status));
            AddBehaviour(new ShowPollChipsToolBehaviour(this.results, this.status));
            // Kept in a local so the submit behaviour at the end receives this same log.
            var log = new QuizLogBehaviour(this.results, QuizLeaderboardStyleEnum.Standard, false);
            AddBehaviour(log);

            //Misc
            AddBehaviour(new AtSidePlayerStartBehaviour());
            AddBehaviour(new PollPlayerSubmitBehaviour(this.results, this.status, log));
            AddBehaviour(new LeaderboardToolBehaviour());
        }
    }
}
