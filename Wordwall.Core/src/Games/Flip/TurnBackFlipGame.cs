/*
 * Configures the turn-back mode of the flip game. After FlipGame's setup, it swaps three
 * behaviours for versions built with turn-back settings, then adds swipe flipping and the combined
 * timer and restart tool. The three ReplaceBehaviour calls come only after
 * base.InitializeBehaviours, so the behaviours the base registers are already in place when they
 * are swapped.
 */
namespace MILATOR.Wordwall.Core.Games.Flip
{
    using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
    using MILATOR.Wordwall.Core.Behaviours.Tool;
    using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
    using MILATOR.Wordwall.Core.Behaviours.Input;
    using MILATOR.Wordwall.Core.Behaviours.Input.Gesture;
    using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;

    /// <summary>
    /// The turn back flip game.
    /// </summary>
    /// <exclude/>
    internal class TurnBackFlipGame : FlipGame
    {
        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the TurnBackFlipGame class. 
        /// </summary>
        public TurnBackFlipGame()
        {
        }
        #endregion
        
        #region Properties
        
        /// <inheritdoc />
        public override int ListRanking
        {
            get
            {
                return 2;
            }
        }
        
        /// <inheritdoc />
        public override int InternalGameId
        {
            get
            {
                // Id 2 and ranking 2 sit between EliminateFlipGame (id 1, ranking 3) and
                // TurnOverFlipGame (id 3, ranking 1).
                return 2;
            }
        }
        #endregion
        
        #region Methods
        
        /// <inheritdoc />
        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();
            
            // Replace behaviours with customized versions
            this.ReplaceBehaviour(new GridObjectPanelBehaviour(BondingAllowedEnum.BondingAllowed, SidedEnum.Double, FaceEnum.Back, true, true));
            // This spinner picker and the roaming picker on the next line both get
            // PickerTileModeEnum.ExcludeFrontFacing, while the grid above is built with
            // FaceEnum.Back.
            this.ReplaceBehaviour(new SpinnerPickerToolBehaviour(PickerTileModeEnum.ExcludeFrontFacing, true, SpinnerZoomEnum.ZoomToObjects, SpinnerZoomEnum.ZoomToObjects));
            this.ReplaceBehaviour(new RoamingPickerToolBehaviour(PickerTileModeEnum.ExcludeFrontFacing, PickerNearestMethodEnum.Adjacent, true));

            this.AddBehaviour(new SwipeToFlipGestureInputBehaviour());
            this.AddBehaviour(new MultiRestartToolBehaviour(new TimerRestartToolBehaviour(), new RestartableRestartToolBehaviour()));
        }
        #endregion
    }
}
