/*
 * Keyboard brainstorm variant: it derives straight from BrainstormGame, so it gets no chip bays,
 * player start or player submission. It adds a text feed log, a demo text engine and keyboard
 * input.
 */
using MILATOR.Wordwall.Core.Behaviours.Engine;
using MILATOR.Wordwall.Core.Behaviours.Input.Keyboard;
using MILATOR.Wordwall.Core.Behaviours.Log;
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;

namespace MILATOR.Wordwall.Core.Games.Brainstorm
{
    internal class KeyboardBrainstormGame : BrainstormGame
    {
        public KeyboardBrainstormGame()
        {
            log = new TextFeedLogBehaviour();
        }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            AddBehaviour(new DemoTextFeedEngineBehaviour());
            // The condition turns false once Progress is Exiting, which is the stage where the
            // base registers cherry-picking.
            AddBehaviour(new FeedKeyboardInputBehaviour(feedCollection, tileDestroyer, (IFeedItemSubmitInterface)log), () => Progress != ProgressEnum.Exiting);
        }

        public override int InternalGameId => 1;

        public override int ListRanking => 1;
    }
}
