/*
 * Configures the points seating variant, with id and ranking 3. It follows the lives variant's
 * order without the picker: base behaviours, the seating panel in PointsGame mode, the groups
 * panel, a points swipe gesture added with ActivateOnObjectPanel0, then the seating exit
 * behaviour.
 */
using MILATOR.Wordwall.Core.Behaviours.Exit;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Input.Gesture;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel.Secondary;

namespace MILATOR.Wordwall.Core.Games.Seating {
    
    /// <summary>
    /// Game: PointsSeating
    /// </summary>
	class PointsSeatingGame : SeatingGame
    {

        #region Initialize

        /// <summary>
        /// Create a new instance of PointsSeating
        /// </summary>
		public PointsSeatingGame()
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
                return 3;
            }
        }

        public
			override
			int ListRanking
		{
			get
			{
				return 3;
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
			
			// The SeatingGameTypeEnum value is the one panel setting that differs between the
			// seating variants; the others pass PositionGame and LivesGame.
			AddBehaviour(new SeatingObjectPanelBehaviour(SeatingGameTypeEnum.PointsGame));
			AddBehaviour(new SeatingGroupsObjectPanelBehaviour());

			AddBehaviour (new SwipeForSeatingPointsGestureInputBehaviour (), ActivateOnObjectPanel0);
			
			AddBehaviour (new SeatingExitBehaviour ());
        }

        #endregion
    }
}
