/*
 * Non-exclusive sorting form of the opinion game. It registers the same four behaviours as the
 * exclusive variant in the same order, but passes ExclusivityEnum.NonExclusive to the sort drag
 * input. Its id is 3 and its list ranking 2, the reverse of the exclusive variant's pair.
 */
using MILATOR.Wordwall.Core.Behaviours.Input.Drag;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Tool;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;

namespace MILATOR.Wordwall.Core.Games.Opinion
{
    class SortOpinionGame : OpinionGame
    {
        public override int InternalGameId
        {
            get { return 3; }
        }

        public override int ListRanking
        {
            get { return 2; }
        }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();
            AddBehaviour(new OpinionSortObjectPanelBehaviour());
            AddBehaviour(new MultiRestartToolBehaviour(new RestartableRestartToolBehaviour(), new TimerRestartToolBehaviour()));
            AddBehaviour(new UnsortedSpinnerPickerToolBehaviour());
            AddBehaviour(new OpinionSortDragInputBehaviour(ExclusivityEnum.NonExclusive));
        }
    }
}
