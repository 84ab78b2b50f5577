/*
 * Code breaker variant: after the shared guess-the-word setup it adds the panel in Codebreaker
 * mode, keyboard input and a swipe-to-flip gesture.
 */
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Input.Keyboard;
using MILATOR.Wordwall.Core.Behaviours.Input.Gesture;

namespace MILATOR.Wordwall.Core.Games.GuessTheWord
{
	class CodeBreakerGuessTheWordGame : GuessTheWordGame
	{
		public override int InternalGameId
		{
			get { return (int)GameEnum.CodeBreaker; }
		}

		public override int ListRanking
		{
			get { return 3; }
		}

		protected override void InitializeBehaviours()
		{
			base.InitializeBehaviours();

			AddBehaviour(new GuessTheWordObjectPanelBehaviour(Behaviours.ObjectPanel.GuessTheWordGameType.Codebreaker));
			// Keyboard input is registered with ActivateOnPlayProgress, so it only takes part
			// while that condition holds.
			AddBehaviour(new GuessTheWordKeyboardInputBehaviour(), ActivateOnPlayProgress);
			AddBehaviour(new CodebreakerSwipeToFlipGestureInputBehaviour());
		}
	}
}
