/*
 * Configures the eliminate mode of the flip game. After FlipGame's own setup, it adds a tool that
 * restores eliminated tiles, flipping by swipe, a hold gesture that eliminates a tile, and a
 * restart tool that combines the timer and restartable restarts.
 */
namespace MILATOR.Wordwall.Core.Games.Flip
{
    using MILATOR.Wordwall.Core.Behaviours.Input;
    using MILATOR.Wordwall.Core.Behaviours.Input.Gesture;
    using MILATOR.Wordwall.Core.Behaviours.Tool;
    using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;

    /// <summary>
    /// The eliminate flip game.
    /// </summary>
    /// <exclude/>
    internal class EliminateFlipGame : FlipGame
    {
        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the EliminateFlipGame class.
        /// </summary>
        public EliminateFlipGame()
        {
        }
        #endregion
        
        #region Properties
        
        /// <inheritdoc />
        public override int ListRanking
        {
            get
            {
                // This mode ranks third in the list although its id is 1. TurnOverFlipGame ranks
                // first with id 3, so ranking and id are set independently.
                return 3;
            }
        }
        
        /// <inheritdoc />
        public override int InternalGameId
        {
            get
            {
                return 1;
            }
        }
        #endregion
        
        #region Methods
        
        /// <inheritdoc />
        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();
            
            // The restore tool pairs with the hold-to-eliminate gesture added two lines later.
            // Neither the turn-back nor the turn-over mode adds either of them.
            this.AddBehaviour(new RestoreEliminatedToolBehaviour());
            this.AddBehaviour(new SwipeToFlipGestureInputBehaviour());
            this.AddBehaviour(new HoldToEliminateTileGestureInputBehaviour());
            this.AddBehaviour(new MultiRestartToolBehaviour(new TimerRestartToolBehaviour(), new RestartableRestartToolBehaviour()));
        }
        #endregion
    }
}
