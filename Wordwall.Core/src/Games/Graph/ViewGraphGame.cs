/*
 * Configures the view mode of the graph game on top of GraphGame's setup. The same graphData
 * instance goes to the build, restart and exit behaviours, so all three work on one shared data
 * set. The highlighter is handed to the swipe gesture. The page count depends on the inherited
 * hasAllImages flag.
 */
namespace MILATOR.Wordwall.Core.Games.Graph
{
    using MILATOR.Wordwall.Core.Behaviours.Build;
    using MILATOR.Wordwall.Core.Behaviours.Exit;
    using MILATOR.Wordwall.Core.Behaviours.Input;
    using MILATOR.Wordwall.Core.Behaviours.Page;
    using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;

    /// <summary>
    /// The view a graph of data mode of the graph game.
    /// </summary>
    /// <exclude/>
    internal class ViewGraphGame : GraphGame
    {
        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the ViewGraphGame class.
        /// </summary>
        public ViewGraphGame()
        {
        }
        #endregion
        
        #region Properties
        
        /// <inheritdoc />
        public override int InternalGameId
        {
            get { return 1; }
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
            base.InitializeBehaviours();
            
            this.AddBehaviour(new GraphDataBuildBehaviour(this.graphData, false));
            this.AddBehaviour(new HoverToAdornGestureInputBehaviour());
            this.AddBehaviour(new SwipeToChangeGraphGestureInputBehaviour(this.highlighter));
            // Unlike the other modes here, restart pairs the timer with a graph-specific restart
            // that receives graphData.
            this.AddBehaviour(new MultiRestartToolBehaviour(new TimerRestartToolBehaviour(), new GraphRestartToolBehaviour(this.graphData)));
            
            // hasAllImages adds one page: true gives 4 pages, false gives 3.
            int numPages = this.hasAllImages ? 4 : 3;
            
            this.AddBehaviour(new GraphPageBehaviour(numPages));      
            this.AddBehaviour(new GraphExitBehaviour(this.graphData));
        }
        #endregion
    }
}
