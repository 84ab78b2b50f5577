/*
 * Configures the random quiz mode. After QuizGame's setup, it swaps in a quiz panel built with
 * true and false, and adds reveal-by-swipe and two hover gestures. It also exchanges the page
 * behaviour the base registered for one limited to five items per page.
 */
namespace MILATOR.Wordwall.Core.Games.Quiz
{
    using MILATOR.Wordwall.Core.Behaviours.Input;
    using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
    using MILATOR.Wordwall.Core.Behaviours.Page;

    /// <summary>
    /// The random 5 items quiz game.
    /// </summary>
    /// <exclude/>
    internal class RandomQuizGame : QuizGame
    {
        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the RandomQuizGame class.
        /// </summary>
        public RandomQuizGame()
        {
        }
        #endregion
        
        #region Properties
        
        /// <inheritdoc />
        public override int InternalGameId
        {
            get
            {
                return 2;
            }
        }
        
        /// <inheritdoc />
        public override int ListRanking
        {
            get
            {
                return 2;
            }
        }
        #endregion
        
        #region Methods
        
        /// <inheritdoc />
        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();
            
            // The panel is replaced rather than added, because QuizGame's setup has already
            // registered one.
            this.ReplaceBehaviour(new QuizObjectPanelBehaviour(true, false));

            this.AddBehaviour(new SwipeToRevealGestureInputBehaviour());
            this.AddBehaviour(new HoverToAdornGestureInputBehaviour());
            this.AddBehaviour(new HoverToHighlightGestureInputBehaviour());

            // Removal by the IPageBehaviour interface comes before the add. If
            // LimitedItemPerPageBehaviour implements that interface, swapping these two lines
            // would remove the new behaviour as well.
            this.RemoveBehaviour(typeof(IPageBehaviour));
            this.AddBehaviour(new LimitedItemPerPageBehaviour(5));
        }
        #endregion
    }
}
