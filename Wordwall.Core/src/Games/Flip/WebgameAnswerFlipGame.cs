/*
 * Web version of the answer flip game: it keeps the base game's behaviours, then adds player
 * submit, player start, a tap-answer interface with a letters keyboard, and flip-tile rendering.
 */
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerStart;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Render;
using MILATOR.Response.Webgame.Interface;

namespace MILATOR.Wordwall.Core.Games.Flip
{
    /// <summary>
    /// A game where you flip multiple choice question tiles to reveal their answers.
    /// 
    /// Multiple choice options are answers to the question.
    /// </summary>
    class WebgameAnswerFlipGame : AnswerFlipGame
    {
        public override int ListRanking
        {
            get { return 4; }
        }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            // results and log are inherited from AnswerFlipGame rather than created here, and the
            // third argument is passed as null.
            AddBehaviour(new JoypadAnswerPlayerSubmitBehaviour(results, log, null));
            // The two start behaviours are gated by opposite conditions, ActivateOnNotPreview and
            // ActivateOnPreview, so where the start appears follows whether the game is a preview.
            AddBehaviour(new HiddenPlayerStartBehaviour(), ActivateOnNotPreview);
            AddBehaviour(new OnTilePlayerStartBehaviour(), ActivateOnPreview);
            AddBehaviour(new TapAnswerWebgameInterfaceBehaviour(TapKeyboardEnum.Letters));
            AddBehaviour(new FlipTileRenderBehaviour());
        }

        public override int InternalGameId
        {
            get { return (int)GameEnum.AnswerFlip_Webgame; }
        }
    }
}
