/*
 * Exclusive sorting form of the opinion game. It adds the sort object panel, a multi-restart tool
 * (restartable, then timer), an unsorted spinner picker and sort drag input. This matches the sort
 * variant behaviour for behaviour; the only difference is that the drag input gets
 * ExclusivityEnum.Exclusive.
 */
using MILATOR.Wordwall.Core.Behaviours.Input.Drag;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Tool;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;

namespace MILATOR.Wordwall.Core.Games.Opinion
{
    class ExclusiveOpinionGame : OpinionGame
    {
        public override int InternalGameId
        {
            get { return 2; }
        }

        public override int ListRanking
        {
            get { return 3; }
        }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();
            AddBehaviour(new OpinionSortObjectPanelBehaviour());
            AddBehaviour(new MultiRestartToolBehaviour(new RestartableRestartToolBehaviour(), new TimerRestartToolBehaviour()));
            AddBehaviour(new UnsortedSpinnerPickerToolBehaviour());
            AddBehaviour(new OpinionSortDragInputBehaviour(ExclusivityEnum.Exclusive));
        }
    }
}
