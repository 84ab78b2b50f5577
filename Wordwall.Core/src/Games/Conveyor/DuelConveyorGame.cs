/*
 * Conveyor game with a wrapped up-down conveyor, a grid review panel that forbids bonding, a
 * continuous engine and tap-to-place input, ending in a duel game over.
 */
using MILATOR.Wordwall.Core.Behaviours.Engine;
using MILATOR.Wordwall.Core.Behaviours.GameOver;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel.Secondary;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;

namespace MILATOR.Wordwall.Core.Games.Conveyor
{
    internal class DuelConveyorGame : ConveyorGame
    {
        public override int InternalGameId { get { return 3; } }
        public override int ListRanking { get { return 3; } }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            AddBehaviour(new UpDownConveyorObjectPanelBehaviour(3, WrappedEnum.Wrapped, 1.5), null);
            AddBehaviour(new GridReviewObjectPanelBehaviour(6, 2, 3, BondingAllowedEnum.NoBonding), null);
            
            // Held in a local because the tap-to-place gesture needs the same engine instance that
            // is registered as a behaviour.
            var engine = new ContinuousConveyorEngineBehaviour();
            AddBehaviour(engine, null);

            // Both flags are true here and false in PickConveyorGame.
            AddBehaviour(new TapConveyorPlaceGestureInputBehaviour(engine, true, true), null);

            AddBehaviour(new HardRestartToolBehaviour(), null);

            AddBehaviour(new DuelConveyorGameOverBehaviour(), null);
        }
    }
}
