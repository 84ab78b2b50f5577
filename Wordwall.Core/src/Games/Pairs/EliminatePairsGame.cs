/*
 * Eliminate variant of the pairs game: after the shared pairs behaviours it adds swipe and
 * multi-tap pairing gestures, both given the Eliminate post-pair action.
 */
using MILATOR.Wordwall.Core.Behaviours.Input.Gesture;

namespace MILATOR.Wordwall.Core.Games.Pairs
{
    internal class EliminatePairsGame : PairsGame
    {
        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();
            AddBehaviour(new SwipeToPairGestureInputBehaviour(PostPairActionEnum.Eliminate));
            AddBehaviour(new MultiTapToPairGestureInputBehaviour(PostPairActionEnum.Eliminate));
        }

        public override int InternalGameId
        {
            get { return 2; }
        }

        public override int ListRanking
        {
            get { return 2; }
        }
    }
}
