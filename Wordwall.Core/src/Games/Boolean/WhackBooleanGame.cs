/*
 * Configures the whack boolean game around one WhackGameTracker that the engine, tap-to-answer
 * input and game-over behaviours each receive, so all three work on the same tracker instance.
 */
using MILATOR.Wordwall.Core.Behaviours.Engine;
using MILATOR.Wordwall.Core.Behaviours.GameOver;
using MILATOR.Wordwall.Core.Behaviours.Input.Gesture;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Boolean;
using MILATOR.Wordwall.Core.Behaviours.Theme;
using MILATOR.Wordwall.Core.Behaviours.Timer;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;

namespace MILATOR.Wordwall.Core.Games.Boolean
{
    internal class WhackBooleanGame : BooleanGame
    {
        /// <summary>
        /// Created in the constructor, before InitializeBehaviours hands it out, and readonly so
        /// the shared instance is never replaced.
        /// </summary>
        private readonly WhackGameTracker gameTracker;

        public WhackBooleanGame()
        {
            gameTracker = new WhackGameTracker();
        }

        public override int InternalGameId => 3;

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            AddBehaviour(new BooleanWhackEngineBehaviour(gameTracker));
            AddBehaviour(new BooleanWhackObjectPanelBehaviour());
            AddBehaviour(new WhackTapToAnswerGestureInputBehaviour(gameTracker));
            AddBehaviour(new HardRestartToolBehaviour());
            // The countdown gets 30 as its first argument and Undefined for page changes, where
            // the paged variant uses an optional timer with Continue.
            AddBehaviour(new CountdownTimerBehaviour(30, TimerOnPageChangeEnum.Undefined));
            AddBehaviour(new WhackGameOverBehaviour(gameTracker));
            AddBehaviour(new WesternThemeBehaviour());
        }

        public override int ListRanking => 3;
    }
}
