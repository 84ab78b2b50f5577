/*
 * Reveal variant of the pairs game. It differs from the eliminate variant only in passing the
 * Reveal post-pair action to both pairing gestures and in its id and ranking, both 1.
 */
using MILATOR.Wordwall.Core.Behaviours.Input.Gesture;

namespace MILATOR.Wordwall.Core.Games.Pairs
{
    internal class RevealPairsGame : PairsGame
    {
        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();
            AddBehaviour(new SwipeToPairGestureInputBehaviour(PostPairActionEnum.Reveal));
            AddBehaviour(new MultiTapToPairGestureInputBehaviour(PostPairActionEnum.Reveal));
        }

        public override int InternalGameId
        {
            get { return 1; }
        }

        public override int ListRanking
        {
            get { return 1; }
        }
    }
}
