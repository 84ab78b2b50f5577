/*
 * Web buzzer quiz: the constructor creates a results store, a buzz tracker and a paged poll
 * status. InitializeBehaviours hands these same instances to the page, log and submit behaviours,
 * so they share one round state. It swaps the inherited page behaviour for a buzzer one and adds
 * webgame build steps, player start, interface, rendering and a leaderboard.
 */
using System;
using System.Linq;
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Input.Gesture;
using MILATOR.Wordwall.Core.Behaviours.Log;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerStart;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.Tool;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Render;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.Behaviours.Page;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;

namespace MILATOR.Wordwall.Core.Games.Quiz
{
    /// <summary>
    /// Web version of quiz buzzer.
    /// </summary>
    class WebgameBuzzerQuizGame : QuizGame
    {
        /// <summary>
        /// Each is created once per game and shared by reference; readonly keeps every behaviour
        /// pointing at the same instance.
        /// </summary>
        readonly QuizResults results;
        readonly BuzzTracker buzzTracker;
        readonly PagedPollStatusTracker status;

        public WebgameBuzzerQuizGame()
            : base()
        {
            results = new QuizResults(false);
            buzzTracker = new BuzzTracker();
            status = new PagedPollStatusTracker();
        }

        public override int InternalGameId
        {
            get { return (int)GameEnum.QuizBuzzerWebgame; }
        }

        public override int ListRanking
        {
            get { return 6; }
        }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            AddBehaviour(new QuizObjectPanelBehaviour(false, false), BuildContextEnum.Webgame);
            AddBehaviour(new TopLetterBuildBehaviour());
            AddBehaviour(new ZeroOnFrontBottomBuildBehaviour());
            AddBehaviour(new TileSidedBuildBehaviour(SidedEnum.Single));
            // Chip bays are built only in the Host context, while the panel above is registered
            // for the Webgame context.
            AddBehaviour(new ChipBaysBuildBehaviour(), BuildContextEnum.Host);

            // The removal must follow the base call, since it can only affect page behaviours
            // already registered; the buzzer page behaviour then takes their place.
            RemoveBehaviour(typeof(Behaviours.Page.IPageBehaviour));
            AddBehaviour(new BuzzerQuizPageBehaviour(results, buzzTracker, status));
            // The log is kept in a local so the same instance is both registered and passed to the
            // submit behaviour below.
            QuizLogBehaviour log = new QuizLogBehaviour(results, QuizLeaderboardStyleEnum.Buzzer, false);
            AddBehaviour(log);

            AddBehaviour(new AtSidePlayerStartBehaviour());
            AddBehaviour(new BuzzerQuizWebgameInterfaceBehaviour());
            AddBehaviour(new BuzzerQuizPlayerSubmitBehaviour(results, buzzTracker, status, log));
            AddBehaviour(new SingleSidedTileWithLabelsRenderBehaviour());
            AddBehaviour(new LeaderboardToolBehaviour());
        }
    }
}
