/*
 * Anagram variant of the guess-the-word game: after the shared setup it adds the panel in Anagram
 * mode, move-tracking tile drag that marks on drop, a check that an anagram can be made, and
 * move-based game progress.
 */
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Validity;
using MILATOR.Wordwall.Core.Behaviours.Input.Drag;
using MILATOR.Wordwall.Core.Behaviours.GameOver;

namespace MILATOR.Wordwall.Core.Games.GuessTheWord
{
	class AnagramGuessTheWordGame : GuessTheWordGame
	{
		public AnagramGuessTheWordGame()
			: base()
		{ }

		public override int ListRanking
		{
			get { return 1; }
		}

		public override int InternalGameId
		{
			get { return (int)GameEnum.Anagram; }
		}

		protected override void InitializeBehaviours()
		{
			base.InitializeBehaviours();

			AddBehaviour(new GuessTheWordObjectPanelBehaviour(Behaviours.ObjectPanel.GuessTheWordGameType.Anagram));
			AddBehaviour(new MoveProgressTileDragInputBehaviour(MarkingEnum.MarkOnDrop));
			AddBehaviour(new CanMakeAnagramValidityBehaviour());
			AddBehaviour(new MovesGameProgressBehaviour());
		}
	}
}
