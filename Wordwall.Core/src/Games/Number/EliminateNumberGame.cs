/*
 * Eliminate variant of the number game: after the base behaviours it adds a multi-restart tool
 * (timer, then restartable) and tap-to-flip with the Eliminate post-flip action.
 */
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;

namespace MILATOR.Wordwall.Core.Games.Number
{
    internal class EliminateNumberGame : NumberGame
    {
        public override int InternalGameId
        {
            get { return 3; }
        }

        public override int ListRanking
        {
            get { return 1; }
        }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();
            AddBehaviour(new MultiRestartToolBehaviour(new TimerRestartToolBehaviour(), new RestartableRestartToolBehaviour()));
            // This post-flip action is the only difference in behaviours from the reveal variant,
            // which passes None.
            AddBehaviour(new TapToFlipGestureInputBehaviour(PostFlipActionEnum.Eliminate));
        }
    }
}
