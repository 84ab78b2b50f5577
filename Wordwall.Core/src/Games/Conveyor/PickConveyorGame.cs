/*
 * Conveyor game in which tiles pass once along an unwrapped left-right conveyor whose items are
 * limited by an option, and are placed into a grid review panel that allows bonding. The
 * single-pass engine is shared with the tap-to-place gesture. One ConveyorLogBehaviour is passed
 * to the game over behaviour and is also registered on its own.
 */
using MILATOR.Wordwall.Core.Behaviours.Engine;
using MILATOR.Wordwall.Core.Behaviours.GameOver;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Log;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel.Secondary;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;

namespace MILATOR.Wordwall.Core.Games.Conveyor
{
    internal class PickConveyorGame : ConveyorGame
    {
        public override int InternalGameId { get { return 2; } }
        public override int ListRanking { get { return 2; } }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();
            AddBehaviour(new LeftRightConveyorObjectPanelBehaviour(3, WrappedEnum.NotWrapped, ItemLimitEnum.ItemsLimitedByOption, 1.5));
            AddBehaviour(new GridReviewObjectPanelBehaviour(3, 0, 0, BondingAllowedEnum.BondingAllowed), null);
            // A single-pass engine, unlike the continuous one in the other conveyor games; it is
            // kept in a local so the gesture below gets the same instance.
            var engine = new SinglePassConveyorEngineBehaviour();
            AddBehaviour(engine, null);
            AddBehaviour(new TapConveyorPlaceGestureInputBehaviour(engine, false, false), null);
            AddBehaviour(new TapConveyorTileToPlaceGestureInputBehaviour(false), null);
            AddBehaviour(new HardRestartToolBehaviour(), null);

            // Created first so the game over behaviour can take it, then registered right after.
            var log = new ConveyorLogBehaviour();
            AddBehaviour(new PickConveyorGameOverBehaviour(log), null);
            AddBehaviour(log, null);          
        }
    }
}
