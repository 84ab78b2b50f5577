/*
 * Turns the seating game into a colouring game. On top of the seating base it adds the position
 * and group panels, swipe and multi-tap colouring on the first panel, and a colour tile build, and
 * it replaces or drops two of the base's tools.
 */
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel.Secondary;
using MILATOR.Wordwall.Core.Behaviours.Tool;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
using MILATOR.Wordwall.Core.ContentDatas;

namespace MILATOR.Wordwall.Core.Games.Seating
{
    internal class ColourSeatingGame : SeatingGame
    {
        public override int InternalGameId => 4;

        public override int ListRanking => 4;

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            AddBehaviour(new SeatingObjectPanelBehaviour(SeatingGameTypeEnum.PositionGame));
            AddBehaviour(new SeatingGroupsObjectPanelBehaviour());

            // Toolbar
            RemoveBehaviour(typeof(RestartableRestartToolBehaviour));
            // Replaces the RestartableRestartToolBehaviour that SeatingGame registers, so the
            // restart tool combines a timer restart with a colour restart.
            AddBehaviour(new MultiRestartToolBehaviour(
                             new TimerRestartToolBehaviour(),
                             new ColourRestartToolBehaviour()));

            // Input
            AddBehaviour(new SwipeToColourGestureInputBehaviour(), ActivateOnObjectPanel0);
            AddBehaviour(new MultiTapToColourGestureInputBehaviour(), ActivateOnObjectPanel0);

            // Misc
            AddBehaviour(new ColourTilesBuildBehaviour());

            // Drops the group-assignment tool that SeatingGame adds; it has to follow
            // base.InitializeBehaviours to have something to remove.
            RemoveBehaviour(typeof(PutClassIntoGroupsToolBehaviour));
        }
    }
}
