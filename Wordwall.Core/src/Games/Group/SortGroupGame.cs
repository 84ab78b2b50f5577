using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Input.Drag;
using MILATOR.Wordwall.Core.Behaviours.Tool;

namespace MILATOR.Wordwall.Core.Games.Group
{
    /// <summary>
    /// A game based on GroupGame where tiles in a list are sorted by the player
    /// into their correct group containers, rather than restricted to a specific
    /// group.
    /// </summary>
    class SortGroupGame : GroupGame
    {
        /// <summary>
        /// Tiles are dragged into any group container and marked when dropped, not restricted to
        /// one group.
        /// </summary>
        public override int ListRanking
        {
            get { return 1; }
        }

        public override int InternalGameId
        {
            get { return (int)GameEnum.SortByGroup; }
        }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            AddBehaviour(new GroupListSortObjectPanelBehaviour());
            // MarkOnDrop marks each tile as soon as it is dropped.
            AddBehaviour(new GroupListSortDragInputBehaviour(MarkingEnum.MarkOnDrop));
            // Lets a spinner choose among tiles that are still unsorted.
            AddBehaviour(new UnsortedSpinnerPickerToolBehaviour());
        }
    }
}
