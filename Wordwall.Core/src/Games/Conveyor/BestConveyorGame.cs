/*
 * Conveyor game scored against a countdown. Tiles run on a wrapped left-right conveyor driven by a
 * continuous engine, and the player taps a tile to select it. A score game over with restart, a
 * hard restart tool, score progress and a zero-score validity check complete the setup.
 */
using MILATOR.Wordwall.Core.Behaviours.Engine;
using MILATOR.Wordwall.Core.Behaviours.GameOver;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Timer;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
using MILATOR.Wordwall.Core.Behaviours.Validity;

namespace MILATOR.Wordwall.Core.Games.Conveyor
{
    internal class BestConveyorGame : ConveyorGame
    {
        public override int InternalGameId { get { return 1; } }
        public override int ListRanking { get { return 1; } }
        
        protected override void InitializeBehaviours()
        {
            // Registers the conveyor screenshot behaviour from ConveyorGame before the rest.
            base.InitializeBehaviours();   
         
            // Compared with PickConveyorGame, this panel takes 0 instead of 3 as its first
            // argument, is wrapped, and has no item limit; the trailing 1.5 is the same in both.
            AddBehaviour(new LeftRightConveyorObjectPanelBehaviour(0, WrappedEnum.Wrapped, ItemLimitEnum.NoLimit, 1.5));
            AddBehaviour(new TapConveyorTileToSelectGestureInputBehaviour(), null);
            AddBehaviour(new ScoreWithRestartGameOverBehaviour(), null);
            AddBehaviour(new HardRestartToolBehaviour(), null);
            AddBehaviour(new ContinuousConveyorEngineBehaviour(), null);
            AddBehaviour(new ScoreGameProgressBehaviour(), null);
            AddBehaviour(new CountdownTimerBehaviour(60), null);
            AddBehaviour(new ContainsZeroScoresValidityBehaviour(20), null);
        }
    }
}
