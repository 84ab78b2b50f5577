/*
 * Configures the speed quiz mode by reworking QuizGame's setup. It swaps the base timer for a
 * countdown restarted on page change and adds scoring, progress and two game-over behaviours. It
 * replaces the page behaviour with HiddenItemPerPageBehaviour and swaps the gesture input for a
 * speed-quiz gesture. Each removal by interface type comes before the add it makes room for, and
 * all of it follows the base call that registers what is removed.
 */
namespace MILATOR.Wordwall.Core.Games.Quiz
{
    using MILATOR.Wordwall.Core.Behaviours.Build;
    using MILATOR.Wordwall.Core.Behaviours.GameOver;
    using MILATOR.Wordwall.Core.Behaviours.Input;
    using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
    using MILATOR.Wordwall.Core.Behaviours.Page;
    using MILATOR.Wordwall.Core.Behaviours.Response;
    using MILATOR.Wordwall.Core.Behaviours.Timer;
    using MILATOR.Wordwall.Core.Behaviours.Tool;
    using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
    using MILATOR.Wordwall.Core.Behaviours.Tool.RevealAnswers;

    /// <summary>
    /// The speed quiz game which allows the player to select an answer in the response time available.
    /// </summary>
    /// <exclude/>
    internal class SpeedQuizGame : QuizGame
    {
        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the SpeedQuizGame class.
        /// </summary>
        public SpeedQuizGame()
        {
        }
        #endregion
        
        #region Properties
        
        /// <inheritdoc />
        public override int InternalGameId
        {
            get
            {
                return 3;
            }
        }
        
        /// <inheritdoc />
        public override int ListRanking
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
            
            // Remove the standard timer
            this.RemoveBehaviour(typeof(ITimerBehaviour));
            
            // Use a ten second countdown timer
            this.AddBehaviour(new CountdownTimerBehaviour(10, TimerOnPageChangeEnum.Restart));

            // Two game-over behaviours are registered: this scoring one and
            // RestartOrExitGameOverBehaviour at the end.
            this.AddBehaviour(new ScoreWithRestartGameOverBehaviour());
            this.AddBehaviour(new ScoreGameProgressBehaviour());

            this.RemoveBehaviour(typeof(IPageBehaviour));
            this.AddBehaviour(new HiddenItemPerPageBehaviour());
            
            // Gesture input from the base is removed before the speed-quiz gesture is added, in
            // the same remove-then-add pattern as the timer and page behaviours above.
            this.RemoveBehaviour(typeof(IGestureInputBehaviour));
            // Only this gesture gets this.ActivateOnNotPreview as a second argument. The hover
            // highlight added next is registered without one.
            this.AddBehaviour(new SpeedQuizGestureBehaviour(), this.ActivateOnNotPreview);
            this.AddBehaviour(new HoverToHighlightGestureInputBehaviour());
            
            this.AddBehaviour(new RestartOrExitGameOverBehaviour());
        }
        #endregion
    }
}
