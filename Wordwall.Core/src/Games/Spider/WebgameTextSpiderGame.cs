/*
 * Web text spider game: it keeps TextSpiderGame's behaviours and adds only the text spider webgame
 * interface, reporting id TextSpiderWebgame and ListRanking 2.
 */
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Render;

namespace MILATOR.Wordwall.Core.Games.Spider
{
    class WebgameTextSpiderGame : TextSpiderGame
    {
        protected override void InitializeBehaviours()
        {
            // The base call comes first so the interface is registered after the inherited
            // behaviours.
            base.InitializeBehaviours();

            AddBehaviour(new TextSpiderWebgameInterfaceBehaviour());
        }

        public override int InternalGameId
        {
            get { return (int)GameEnum.TextSpiderWebgame; }
        }

        public override int ListRanking
        {
            get { return 2; }
        }
    }
}
