/*
 * Text brainstorm for the webgame: adds only the text webgame interface on top of
 * TextBrainstormGame's setup.
 */
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface;

namespace MILATOR.Wordwall.Core.Games.Brainstorm
{
    internal class WebgameTextBrainstormGame : TextBrainstormGame
    {
        /// <summary>
        /// Id 3 but ranking 2, so list order differs from id order.
        /// </summary>
        public override int InternalGameId => 3;

        public override int ListRanking => 2;

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            AddBehaviour(new TextBrainstormWebgameInterfaceBehaviour());
        }
    }
}
