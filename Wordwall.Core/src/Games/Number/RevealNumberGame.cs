/*
 * Reveal variant of the number game: after the base behaviours it adds a multi-restart tool
 * (timer, then restartable) and tap-to-flip with no post-flip action.
 */
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;

namespace MILATOR.Wordwall.Core.Games.Number
{
    internal class RevealNumberGame : NumberGame
    {
        public override int InternalGameId
        {
            get { return 1; }
        }

        public override int ListRanking
        {
            get { return 2; }
        }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();
            AddBehaviour(new MultiRestartToolBehaviour(new TimerRestartToolBehaviour(), new RestartableRestartToolBehaviour()));
            // Passing None is what separates this from the eliminate variant, whose added
            // behaviours are otherwise the same.
            AddBehaviour(new TapToFlipGestureInputBehaviour(PostFlipActionEnum.None));
        }
    }
}
