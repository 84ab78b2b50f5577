/*
 * Builds a host-side board for a tap webgame on top of JoypadSimpleGame: it adds two player-start
 * behaviours, each with its own activation condition, plus the tap webgame interface and simple
 * tile rendering.
 */
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerStart;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Render;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
using MILATOR.Wordwall.Core.Behaviours.Validity;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox;

namespace MILATOR.Wordwall.Core.Games.Simple
{
    /// <summary>
    /// Host only game board which provides the answers for a webgame task
    /// </summary>
    internal class WebgameTapSimpleGame : JoypadSimpleGame
    {
        public override int InternalGameId { get { return 8; } }

        public override int ListRanking { get { return 5; } }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            // Hidden player start is tied to ActivateOnNotPreview and on-tile player start to
            // ActivateOnPreview, so which start applies follows the preview state.
            AddBehaviour(new HiddenPlayerStartBehaviour(), ActivateOnNotPreview);
            AddBehaviour(new OnTilePlayerStartBehaviour(), ActivateOnPreview);

            // These two are added without an activation condition.
            AddBehaviour(new TapSimpleWebgameInterfaceBehaviour());
            AddBehaviour(new SimpleTileRenderBehaviour());
        }
    }
}
