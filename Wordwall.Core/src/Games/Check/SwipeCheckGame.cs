/*
 * Check game variant that adds swipe-to-check input and a restart tool on top of the shared check
 * behaviours.
 */
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;

namespace MILATOR.Wordwall.Core.Games.Check
{
    internal class SwipeCheckGame : CheckGame
    {
        public SwipeCheckGame()
        {            
        }

        protected override void InitializeBehaviours()
        {
            // Runs first so the panel and zoom behaviours from CheckGame are registered before the
            // swipe and restart ones.
            base.InitializeBehaviours();
            AddBehaviour(new SwipeToCheckGestureInputBehaviour(), null);
            AddBehaviour(new RestartableRestartToolBehaviour(), null);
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
