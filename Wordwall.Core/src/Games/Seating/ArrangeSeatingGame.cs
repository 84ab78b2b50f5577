/*
 * Configures the seating variant whose InternalGameId and ListRanking are both 1. After the base
 * behaviours it adds a seating panel in PositionGame mode and a groups panel. It then adds inputs
 * for each panel: tile dragging and hold-to-eliminate go in with ActivateOnObjectPanel0, and group
 * dragging with ActivateOnObjectPanel1. A seating exit behaviour comes last. Of the three seating
 * variants shown, only this one adds drag input.
 */
using MILATOR.Wordwall.Core.Behaviours.Exit;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Input.Drag;
using MILATOR.Wordwall.Core.Behaviours.Input.Gesture;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel.Secondary;
using MILATOR.Wordwall.Core.Behaviours.Tool;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;

namespace MILATOR.Wordwall.Core.Games.Seating {
    
    /// <summary>
    /// Game: ArrangeSeating
    /// </summary>
	class ArrangeSeatingGame : SeatingGame
    {

        #region Initialize

        /// <summary>
        /// Create a new instance of ArrangeSeating
        /// </summary>
		public ArrangeSeatingGame()
        {
        }

        #endregion

        #region Public override members

        /// <summary>
        /// Id of this game
        /// </summary>
		public
            override
            int InternalGameId
        {
            get
            {
                return 1;
            }
        }

		public
			override
			int ListRanking
		{
			get
			{
				return 1;
			}
		}

		#endregion

		#region Protected override methods

		/// <summary>
		/// Initialize this games behaviours
		/// </summary>
		protected
            override
            void InitializeBehaviours()
        {
            base.InitializeBehaviours();
			
			AddBehaviour(new SeatingObjectPanelBehaviour(SeatingGameTypeEnum.PositionGame));
			AddBehaviour(new SeatingGroupsObjectPanelBehaviour());

			// Drag and elimination share ActivateOnObjectPanel0, the same argument the lives and
			// points variants give their swipe gestures.
			AddBehaviour(new SeatingDragInputBehaviour(), ActivateOnObjectPanel0);

			AddBehaviour (new HoldToEliminateTileGestureInputBehaviour (), ActivateOnObjectPanel0);
			
			AddBehaviour(new SeatingGroupDragInputBehaviour(), ActivateOnObjectPanel1);
            AddBehaviour (new SeatingExitBehaviour ());

        }

        #endregion
    }
}
