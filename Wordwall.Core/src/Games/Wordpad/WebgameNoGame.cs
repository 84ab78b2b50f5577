/*
 * Defines the webgame no-game variant. It registers only a no-game player start behaviour and a
 * no-game webgame interface behaviour, and reports 0 for both id and ranking.
 */
namespace MILATOR.Wordwall.Core.Games.Wordpad
{
    using MILATOR.Wordwall.Core.Behaviours.Page;
    using MILATOR.Wordwall.Core.Behaviours.Response;
    using MILATOR.Wordwall.Core.Behaviours.Zoom;
    using MILATOR.Wordwall.Core.ContentDatas;
    using MILATOR.Wordwall.Core.Templates;
    using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface;
    using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerStart;

    /// <summary>
    /// No game for webgames.
    /// </summary>
    public class WebgameNoGame : WordwallGame
    {
        /// <summary>
        /// Hides WordwallGame.Create with a typed version. It asks the base factory for this type
        /// and casts the result, so a result of any other type would throw InvalidCastException.
        /// </summary>
        public static new WebgameNoGame Create()
        {
            return (WebgameNoGame)WordwallGame.Create(typeof(WebgameNoGame));
        }

        /// <inheritdoc />
        public override int InternalGameId
        {
            get
            {
                return 0;
            }
        }

        /// <inheritdoc />
        protected override void InitializeBehaviours()
        {
            // base.InitializeBehaviours is not called, so nothing the base version would register
            // is added by this override.
            this.AddBehaviour(new NoGamePlayerStartBehaviour());
            this.AddBehaviour(new NoGameWebgameInterfaceBehaviour());
        }

        /// <inheritdoc />
        public override int ListRanking
        {
            get
            {
                return 0;
            }
        }
    }
}
