/*
 * Crossword variant whose tap input is built with RevealByLetter and added after the shared
 * crossword behaviours. It differs from its two siblings only in that mode, its id and ListRanking
 * 2.
 */
using MILATOR.Wordwall.Core.Behaviours.Input;

namespace MILATOR.Wordwall.Core.Games.Crossword
{
	class RevealLetterCrosswordGame : CrosswordGame
	{
		public RevealLetterCrosswordGame()
			: base()
		{ }

		public override int ListRanking
		{
			get { return 2; }
		}

		public override int InternalGameId
		{
			get { return (int)GameEnum.RevealCrosswordLetters; }
		}

		protected override void InitializeBehaviours()
		{
			base.InitializeBehaviours();

			AddBehaviour(new TapCrosswordGestureInputBehaviour(CrosswordRevealEnum.RevealByLetter));
		}
	}
}
