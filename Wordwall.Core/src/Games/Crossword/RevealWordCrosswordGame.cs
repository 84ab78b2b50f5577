using MILATOR.Wordwall.Core.Behaviours.Input;


namespace MILATOR.Wordwall.Core.Games.Crossword
{
	/// <summary>
	/// Crossword game where entire word is revealed when it is tapped.
	/// </summary>
	class RevealWordCrosswordGame : CrosswordGame
	{
		public RevealWordCrosswordGame()
			: base()
		{ }

		public override int ListRanking
		{
			get { return 1; }
		}

		public override int InternalGameId
		{
			get { return (int)GameEnum.RevealCrosswordWords; }
		}

		protected override void InitializeBehaviours()
		{
			base.InitializeBehaviours();

			// RevealByWord makes a single tap reveal the whole word.
			AddBehaviour(new TapCrosswordGestureInputBehaviour(CrosswordRevealEnum.RevealByWord));
		}
	}
}
