/*
 * Configures the lives seating variant, with id and ranking 2. After the base behaviours it adds
 * the seating panel in LivesGame mode and the groups panel. Then come a lives swipe gesture added
 * with ActivateOnObjectPanel0, a spinner picker passed to ReplaceBehaviour, and a seating exit
 * behaviour.
 */
using MILATOR.Wordwall.Core.Behaviours.Exit;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Input.Gesture;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel.Secondary;
using MILATOR.Wordwall.Core.Behaviours.Tool;

namespace MILATOR.Wordwall.Core.Games.Seating {
    
    /// <summary>
    /// Game: LivesSeating
    /// </summary>
	class LivesSeatingGame : SeatingGame
    {

        #region Initialize

        /// <summary>
        /// Create a new instance of LivesSeating
        /// </summary>
		public LivesSeatingGame()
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
                return 2;
            }
        }

        public
			override
			int ListRanking
		{
			get
			{
				return 2;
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

			AddBehaviour(new SeatingObjectPanelBehaviour(SeatingGameTypeEnum.LivesGame));
			AddBehaviour(new SeatingGroupsObjectPanelBehaviour());

			AddBehaviour (new SwipeForSeatingLivesGestureInputBehaviour (), ActivateOnObjectPanel0);

			// This goes to ReplaceBehaviour rather than AddBehaviour, the only such call among the
			// seating variants shown. The picker is built with Normal tile mode, false as its
			// second argument, and ZoomToObjects for both zoom settings.
			ReplaceBehaviour(new SpinnerPickerToolBehaviour(PickerTileModeEnum.Normal, false, SpinnerZoomEnum.ZoomToObjects, SpinnerZoomEnum.ZoomToObjects));
			
			AddBehaviour (new SeatingExitBehaviour ());
        }

        #endregion
    }
}
