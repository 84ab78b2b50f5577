using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Render;

namespace MILATOR.Wordwall.Core.Games.Categorize
{
    /// <summary>
    /// Browser game version of CategorizeGame.
    /// 
    /// Like the WPF CategorizeGame, but behaviours behave slightly differently
    /// for web version of the game.
    /// </summary>
    class WebgameCategorizeGame : PlayerCategorizeGame
    {
        public WebgameCategorizeGame()
            : base()
        { }

        /// <summary>
        /// The base behaviours are added first; the web-specific object panel, interface and
        /// renderer follow.
        /// </summary>
        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            // The categorize object panel is registered only for the Webgame build context.
            AddBehaviour(new CategorizeObjectPanelBehaviour(), Behaviours.Build.BuildContextEnum.Webgame);
            AddBehaviour(new SortingWebgameInterfaceBehaviour());
            AddBehaviour(new SingleSidedTileWithLabelsRenderBehaviour());
        }

        public override int InternalGameId
        {
            get { return (int)GameEnum.CategorizeWebgame; }
        }

        public override int ListRanking
        {
            get { return 2; }
        }
    }
}
