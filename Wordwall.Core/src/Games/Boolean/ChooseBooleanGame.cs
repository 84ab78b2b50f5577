/*
 * Sets up the Choose Boolean mode of the boolean game. It fixes the mode's id and list ranking,
 * and in InitializeBehaviours it layers its own panel, zoom, reveal, gesture and restart
 * behaviours on top of what BooleanGame registers. The base call comes first, so these additions
 * extend the base set.
 */
namespace MILATOR.Wordwall.Core.Games.Boolean
{
    using System;

    using MILATOR.Wordwall.Core.Behaviours.Input;
    using MILATOR.Wordwall.Core.Behaviours.Input.Gesture;
    using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
    using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
    using MILATOR.Wordwall.Core.Behaviours.Tool.RevealAnswers;
    using MILATOR.Wordwall.Core.Behaviours.Zoom;

    /// <summary>
    /// The standard boolean game. (Choose Boolean)
    /// </summary>
    /// <exclude/>
    internal class ChooseBooleanGame : BooleanGame
    {
        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the ChooseBooleanGame class.
        /// </summary>
        public ChooseBooleanGame()
        {
        }
        #endregion
        
        #region Properties
        
        /// <inheritdoc />
        public override int InternalGameId
        {
            get
            {
                // A fixed id for this mode. It equals the value ListRanking returns.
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
            base.InitializeBehaviours();

            this.AddBehaviour(new BooleanObjectPanelBehaviour());
            this.AddBehaviour(new GroupedZoomBehaviour());
            this.AddBehaviour(new MarkableStepwiseRevealAnswersToolBehaviour(false));
            
            // Four gesture behaviours follow: tap to zoom, hover to highlight, hover to adorn, and
            // switching a boolean value.
            this.AddBehaviour(new TapObjectToZoomGestureInputBehaviour());
            this.AddBehaviour(new HoverToHighlightGestureInputBehaviour());
            this.AddBehaviour(new HoverToAdornGestureInputBehaviour());
            this.AddBehaviour(new SwitchBooleanGestureInputBehaviour());
            
            // Restart combines two behaviours inside MultiRestartToolBehaviour, with the
            // restartable one first. The flip games pass the same two behaviours in the opposite
            // order.
            this.AddBehaviour(new MultiRestartToolBehaviour(new RestartableRestartToolBehaviour(), new TimerRestartToolBehaviour()));
        }
        #endregion
    }
}
