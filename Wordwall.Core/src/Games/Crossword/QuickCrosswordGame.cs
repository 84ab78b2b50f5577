/*
 * Quick crossword: after the shared crossword behaviours it adds tap input built with
 * RevealWordThenHideAgain. Its ListRanking of 3 sits beside the 2 and 1 of the letter and word
 * variants.
 */
using MILATOR.Wordwall.Core.Behaviours.Input;

namespace MILATOR.Wordwall.Core.Games.Crossword
{
	class QuickCrosswordGame : CrosswordGame
	{
		public QuickCrosswordGame()
			: base()
		{ }

		public override int ListRanking
		{
			get { return 3; }
		}

		public override int InternalGameId
		{
			get { return (int)GameEnum.QuickCrossword; }
		}

		protected override void InitializeBehaviours()
		{
			base.InitializeBehaviours();

			AddBehaviour(new TapCrosswordGestureInputBehaviour(CrosswordRevealEnum.RevealWordThenHideAgain));
		}
	}
}
