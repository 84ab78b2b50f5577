/*
 * Reveal variant of the missing-word game. After the base behaviours it adds an object panel that
 * starts on the back face and does not shuffle, a build with the correct answer on the front, a
 * combined restart tool, a reveal-answers tool and swipe-to-flip.
 */
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
using MILATOR.Wordwall.Core.Behaviours.Tool.RevealAnswers;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;

namespace MILATOR.Wordwall.Core.Games.MissingWord
{
    internal class RevealMissingWordGame : MissingWordGame
    {
        public override int InternalGameId
        {
            get { return 1; }
        }

        public override int ListRanking
        {
            get { return 2; }
        }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();
            
            AddBehaviour(new MissingWordObjectPanelBehaviour(FaceEnum.Back, ShuffleEnum.DontShuffle));
            
            AddBehaviour(new CorrectOnFrontBuildBehaviour());
            // Two restart tools are wrapped in one multi-restart tool, restartable first and timer
            // second; the reveal and eliminate number games pass the same pair in the opposite
            // order.
            AddBehaviour(new MultiRestartToolBehaviour(new RestartableRestartToolBehaviour(), new TimerRestartToolBehaviour()));
            AddBehaviour(new RevealableRevealAnswersToolBehaviour());
            AddBehaviour(new SwipeToFlipGestureInputBehaviour());
        }
    }
}
