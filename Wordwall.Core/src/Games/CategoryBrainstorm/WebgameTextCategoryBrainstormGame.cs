/*
 * Text category brainstorm for the webgame: adds only the category text webgame interface.
 */
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface;

namespace MILATOR.Wordwall.Core.Games.CategoryBrainstorm
{
    internal class WebgameTextCategoryBrainstormGame : TextCategoryBrainstormGame
    {
        /// <summary>
        /// Ranking 2 with id 3, the same pair that WebgameTextBrainstormGame uses.
        /// </summary>
        public override int ListRanking => 2;

        public override int InternalGameId => 3;

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            AddBehaviour(new CategoryTextBrainstormWebgameInterfaceBehaviour());
        }
    }
}
