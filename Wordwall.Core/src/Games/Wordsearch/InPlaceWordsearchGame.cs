/*
 * Sets up the in-place wordsearch variant, with id and ranking 1. It keeps the panel that
 * WordsearchGame creates with RevealInPlace and adds only a tap-to-reveal-in-place gesture. The
 * quick and remove variants add their own tap gestures instead, and the remove variant also
 * replaces the panel.
 */
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Tool;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.Behaviours.Input.Gesture.Wordsearch;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
using MILATOR.Wordwall.Core.Behaviours.Tool.RevealAnswers;
using MILATOR.Wordwall.Core.Behaviours.Input.Gesture;
using MILATOR.Wordwall.Core.Behaviours.Screenshot;

namespace MILATOR.Wordwall.Core.Games.Wordsearch
{
    /// <summary>
    /// Wordsearch game whose words are revealed in place on tap
    /// </summary>
	class InPlaceWordsearchGame : WordsearchGame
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
				return 1;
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
				return 1;
			}
		}

		#endregion

		#region Protected override methods

		protected
			override
			void InitializeBehaviours()
		{
			base.InitializeBehaviours();

			// This is added after base.InitializeBehaviours, so it comes after the hover, restart,
			// reveal and screenshot behaviours registered there.
			AddBehaviour(new TapToRevealInPlaceWordsearchGestureInputBehaviour());

		}

		#endregion
	}
}
