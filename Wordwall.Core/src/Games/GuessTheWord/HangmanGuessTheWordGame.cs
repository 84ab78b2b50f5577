/*
 * Sets up the hangman form of the guess-the-word game: after the base game's behaviours it adds a
 * lives-based progress behaviour, an object panel in hangman mode and keyboard input.
 */
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.Behaviours.GameOver;
using MILATOR.Wordwall.Core.Behaviours.Input.Keyboard;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;

namespace MILATOR.Wordwall.Core.Games.GuessTheWord
{
    internal class HangmanGuessTheWordGame : GuessTheWordGame
    {
        public override int ListRanking
        {
            get { return 2; }
        }

        public override int InternalGameId
        {
            get { return 2; }
        }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            var gameProgressBehaviour = new LivesGameProgressBehaviour(8, 1, 12);
            AddBehaviour(gameProgressBehaviour);
            AddBehaviour(new GuessTheWordObjectPanelBehaviour(GuessTheWordGameType.Hangman));
            // Keyboard input is the only behaviour here passed to AddBehaviour together with
            // ActivateOnPlayProgress; the two above use the single-argument form.
            AddBehaviour(new GuessTheWordKeyboardInputBehaviour(), ActivateOnPlayProgress);
        }
    }
}
