/*
 * Configures the turn-over mode, the simplest of the flip modes here. It keeps FlipGame's
 * behaviours unchanged and only adds swipe flipping plus a restart tool that combines the timer
 * and restartable restarts.
 */
namespace MILATOR.Wordwall.Core.Games.Flip
{
    using MILATOR.Wordwall.Core.Behaviours.Input;
    using MILATOR.Wordwall.Core.Behaviours.Input.Gesture;
    using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;

    /// <summary>
    /// The turn over flip game.
    /// </summary>
    /// <exclude/>
    internal class TurnOverFlipGame : FlipGame
    {
        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the TurnOverFlipGame class.
        /// </summary>
        public TurnOverFlipGame()
        {
        }
        #endregion
        
        #region Properties
        
        /// <inheritdoc />
        public override int ListRanking
        {
            get
            {
                // This mode ranks first in the list while carrying id 3, the reverse of
                // EliminateFlipGame's id 1 and ranking 3.
                return 1;
            }
        }

        /// <inheritdoc />
        public override int InternalGameId
        {
            get
            {
                return 3;
            }
        }
        #endregion
        
        #region Methods
        
        /// <inheritdoc />
        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();
            
            this.AddBehaviour(new SwipeToFlipGestureInputBehaviour());
            // The restart composition and order match the other flip modes, with the timer first.
            this.AddBehaviour(new MultiRestartToolBehaviour(new TimerRestartToolBehaviour(), new RestartableRestartToolBehaviour()));
        }
        #endregion
    }
}
