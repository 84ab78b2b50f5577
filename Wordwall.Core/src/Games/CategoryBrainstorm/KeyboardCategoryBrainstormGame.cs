/*
 * Keyboard category brainstorm: adds a demo text engine and keyboard input to the category setup,
 * without player start or submission.
 */
using MILATOR.Wordwall.Core.Behaviours.Engine;
using MILATOR.Wordwall.Core.Behaviours.Input.Keyboard;
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;

namespace MILATOR.Wordwall.Core.Games.CategoryBrainstorm
{
    internal class KeyboardCategoryBrainstormGame : CategoryBrainstormGame
    {
        public override int ListRanking => 1;

        public override int InternalGameId => 1;

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            AddBehaviour(new DemoTextFeedEngineBehaviour());
            // The condition is false once Progress is Exiting.
            AddBehaviour(new FeedKeyboardInputBehaviour(feedCollection, tileDestroyer, (IFeedItemSubmitInterface)log), () => Progress != ProgressEnum.Exiting);
        }
    }
}
