/*
 * Web poll quiz: on top of the base poll quiz it registers the quiz panel for the Webgame build
 * context, the poll webgame interface, and single-sided tile rendering with labels. It reports id
 * QuizPollWebgame and ListRanking 4.
 */
using MILATOR.Wordwall.Core.Behaviours.Input.Gesture;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Render;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Build;

namespace MILATOR.Wordwall.Core.Games.Quiz
{
    class WebgamePollQuizGame : PollQuizGame
    {
        public override int InternalGameId
        {
            get { return (int)GameEnum.QuizPollWebgame; }
        }

        public override int ListRanking
        {
            get { return 4; }
        }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            // Passing BuildContextEnum.Webgame ties this panel to the web build context rather
            // than registering it without a context.
            AddBehaviour(new QuizObjectPanelBehaviour(false, false), BuildContextEnum.Webgame);
            AddBehaviour(new PollQuizWebgameInterfaceBehaviour());
            AddBehaviour(new SingleSidedTileWithLabelsRenderBehaviour());
        }
    }
}
