/*
 * Quick variant of the number game: after the base behaviours it adds tap-to-flip with the
 * TurnBack post-flip action and a timer restart tool.
 */
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;

namespace MILATOR.Wordwall.Core.Games.Number
{
    internal class QuickNumberGame : NumberGame
    {
        public override int InternalGameId
        {
            get { return 2; }
        }

        public override int ListRanking
        {
            get { return 3; }
        }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();
            AddBehaviour(new TapToFlipGestureInputBehaviour(PostFlipActionEnum.TurnBack));
            // Unlike the reveal and eliminate variants, the timer tool is added on its own, with
            // no multi-restart wrapper and no restartable restart tool.
            AddBehaviour(new TimerRestartToolBehaviour());
        }
    }
}
