/*
 * Check game for the webgame that adds chip bays, logging, a hold-to-show-chips gesture, player
 * start and submit, the webgame interface, flip-tile rendering and a hard restart on top of
 * CheckGame's behaviours. One CheckResults and one ObjectTracker are created per game and handed
 * to both the hold gesture and the submit behaviour, so both work on the same instances. The log
 * behaviour is registered and is also passed to the submit behaviour.
 */
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Log;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.Gesture;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerStart;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Render;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Trackers;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;

namespace MILATOR.Wordwall.Core.Games.Check
{
    internal class WebgameCheckGame : CheckGame
    {
        /// <summary>
        /// One instance per game, shared by HoldToShowCheckChipsGestureBehaviour and
        /// CheckPlayerSubmitBehaviour.
        /// </summary>
        private readonly CheckResults results;
        private readonly ObjectTracker tracker;

        public WebgameCheckGame()
        {
            results = new CheckResults();
            tracker = new ObjectTracker();
        }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();
            // Chip bays are tied to the host build context, while the extra check panel on the
            // next line is tied to the webgame context; the check panel added by CheckGame stays
            // registered as well.
            AddBehaviour(new ChipBaysBuildBehaviour(), BuildContextEnum.Host, null);
            AddBehaviour(new CheckObjectPanelBehaviour(), BuildContextEnum.Webgame, null);
            // Kept in a local so the same log instance is both registered as a behaviour and
            // passed to the submit behaviour.
            var logBehaviour = new CheckLogBehaviour();
            AddBehaviour(logBehaviour, null);
            AddBehaviour(new HoldToShowCheckChipsGestureBehaviour(results, tracker), null);
            AddBehaviour(new AtSidePlayerStartBehaviour(), null);
            AddBehaviour(new CheckPlayerSubmitBehaviour(results, logBehaviour, tracker), null);
            AddBehaviour(new CheckWebgameInterfaceBehaviour(), null);
            AddBehaviour(new FlipTileRenderBehaviour(), null);
            AddBehaviour(new HardRestartToolBehaviour(), null);
        }

        public override int InternalGameId
        {
            get { return 2; }
        }

        public override int ListRanking
        {
            get { return 2; }
        }
    }
}
