/*
 * Sets up the sort variant of the rank game on top of RankGame's behaviours: a left-labelled
 * sortable list panel indexed by rank, a combined restart tool, an unsorted spinner picker,
 * list-sort dragging and grouped zoom, with the inherited isArbitary flag deciding shuffling, the
 * reveal-answers tool and drop marking.
 */
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.Behaviours.Input.Drag;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Validity;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox;
using MILATOR.Wordwall.Toolbox.TextAndNumber;
namespace MILATOR.Wordwall.Core.Games.Rank
{
    /// <summary>
    /// Sort game. sort activity.
    /// </summary>
    internal class SortRankGame : RankGame
    {
        public override int InternalGameId { get { return 3; } }

        public override int ListRanking { get { return 1; } }

        protected override void InitializeBehaviours()
        {
            // isArbitary is read only after the base call, so its value at that point fixes the
            // configuration.
            base.InitializeBehaviours();

            // Only a fixed ordering is shuffled; with any order the tiles start as entered.
            AddBehaviour(new Behaviours.ObjectPanel.ListSortObjectPanelBehaviour(LabelAlignEnum.Left, FaceEnum.Front, isArbitary == true ? ShuffleEnum.DontShuffle : ShuffleEnum.Shuffle, IndexEnum.Rank));

            AddBehaviour(new Behaviours.Tool.Restart.MultiRestartToolBehaviour(
                new Behaviours.Tool.Restart.RestartableRestartToolBehaviour(),
                new Behaviours.Tool.Restart.TimerRestartToolBehaviour()));

            if(!isArbitary)
            {
                AddBehaviour(new Behaviours.Tool.RevealAnswers.RevealableRevealAnswersToolBehaviour());
            }

            AddBehaviour(new Behaviours.Tool.UnsortedSpinnerPickerToolBehaviour());
            // With isArbitary true drops are left unmarked; otherwise each drop marks the tile, as
            // in the sort match game.
            AddBehaviour(new Behaviours.Input.Drag.ListSortDragInputBehaviour(isArbitary == true ? MarkingEnum.DontMark : MarkingEnum.MarkOnDrop));
            AddBehaviour(new Behaviours.Zoom.GroupedZoomBehaviour());
        }
    }
}
