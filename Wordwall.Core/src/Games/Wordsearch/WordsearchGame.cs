/*
 * Base for the wordsearch games. It registers a panel that reveals in place, hover highlighting, a
 * combined restart tool, a reveal-answers tool and a screenshot behaviour. Each subclass shown
 * calls it before adding its own tap gesture.
 */
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Screenshot;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
using MILATOR.Wordwall.Core.Behaviours.Tool.RevealAnswers;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;

namespace MILATOR.Wordwall.Core.Games.Wordsearch
{
    /// <summary>
    /// Base for the wordsearch games
    /// </summary>
	abstract class WordsearchGame : WordwallGame
	{
        #region Initialize

        /// <summary>
        /// Create a new instance of WordsearchGame
        /// </summary>
		public WordsearchGame()
        {
        }

        #endregion

		#region Protected override methods

		protected
			override
			void InitializeBehaviours()
		{
			AddBehaviour(new WordsearchObjectPanelBehaviour(WordsearchRevealEnum.RevealInPlace));
			AddBehaviour(new HoverToHighlightGestureInputBehaviour());
			// MultiRestartToolBehaviour receives an array holding a restartable restart tool and a
			// timer restart tool, both typed as RestartToolBehaviour.
			AddBehaviour(new MultiRestartToolBehaviour(new RestartToolBehaviour[] { new RestartableRestartToolBehaviour(), new TimerRestartToolBehaviour() }));
			AddBehaviour(new RevealableRevealAnswersToolBehaviour());
			AddBehaviour(new WordsearchScreenshotBehaviour());
		}

		#endregion
	}
}
