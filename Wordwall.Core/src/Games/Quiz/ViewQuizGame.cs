namespace MILATOR.Wordwall.Core.Games.Quiz
{
    using MILATOR.Wordwall.Core.Behaviours.Input;
    using MILATOR.Wordwall.Core.Behaviours.Tool.RevealAnswers;

    /// <summary>
    /// The view a quiz of data mode of the quiz game.
    /// </summary>
    /// <exclude/>
    internal class ViewQuizGame : QuizGame
    {
        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the ViewQuizGame class.
        /// </summary>
        public ViewQuizGame()
        {
        }
        #endregion
        
        #region Properties
        
        /// <inheritdoc />
        public override int InternalGameId
        {
            get
            {
                return 1;
            }
        }
        
        /// <inheritdoc />
        public override int ListRanking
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
            // The base behaviours must exist first because the view mode only adds reveal and
            // hover input on top of them.
            base.InitializeBehaviours();
            
            this.AddBehaviour(new SwipeToRevealGestureInputBehaviour());
            this.AddBehaviour(new HoverToAdornGestureInputBehaviour());
            this.AddBehaviour(new HoverToHighlightGestureInputBehaviour());
            // Answers are revealed by this tool, together with the swipe gesture above.
            this.AddBehaviour(new RevealableRevealAnswersToolBehaviour());
        }
        #endregion
    }
}
