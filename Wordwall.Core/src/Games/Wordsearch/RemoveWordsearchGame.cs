using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.Behaviours.Input.Gesture.Wordsearch;

namespace MILATOR.Wordwall.Core.Games.Wordsearch
{
    /// <summary>
    /// Wordsearch game whose words
    /// get moved off to the side on tap
    /// </summary>
	class RemoveWordsearchGame : WordsearchGame
	{
        #region Initialize

        #endregion

        #region Public & Internal properties

        public
			override
			int InternalGameId
		{
			get
			{
				return 3;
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
				return 2;
			}
		}

		/// <summary>
        /// Initialize each behaviours for this game type
        /// </summary>
		protected
            override
            void InitializeBehaviours()
        {
            base.InitializeBehaviours();

			// Must run after base.InitializeBehaviours so it replaces the in-place panel added
			// there.
			ReplaceBehaviour(new WordsearchObjectPanelBehaviour(WordsearchRevealEnum.MoveOffToTheSide));
            AddBehaviour(new TapToRevealOffToTheSideWordsearchGestureInputBehaviour());

        }

        #endregion
    }
}
