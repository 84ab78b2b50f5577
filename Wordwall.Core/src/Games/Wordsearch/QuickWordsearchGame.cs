using MILATOR.Wordwall.Core.Behaviours.Input.Gesture;
using MILATOR.Wordwall.Core.Behaviours.Input.Gesture.Wordsearch;

namespace MILATOR.Wordwall.Core.Games.Wordsearch
{
    /// <summary>
    /// Wordsearch game whose words are revealed on tap
    /// and then hidden again
    /// </summary>
	class QuickWordsearchGame : WordsearchGame
	{
        #region Initialize

        /// <summary>
        /// Create a new instance of QuickWordsearchGame
        /// </summary>
		public QuickWordsearchGame()
        {
        }

        #endregion

        #region Public & Internal properties

        public
            override
            int InternalGameId
        {
            get
            {
                return 2;
            }
        }

        /// <summary>
        /// The game's ranking compared to the group
        /// </summary>
		public
			override
			int ListRanking
		{
			get
			{
				// Ranking 3, while the remove mode is 2, although this id is 2.
				return 3;
			}
		}

		#endregion

		#region Protected override methods

		protected
			override
			void InitializeBehaviours()
		{
			base.InitializeBehaviours();

			// Uses the shared base panel unchanged; only the gesture gives the reveal-then-hide
			// result.
			AddBehaviour(new TapToRevealThenHideWordsearchGestureInputBehaviour());

		}

		#endregion

	}
}
