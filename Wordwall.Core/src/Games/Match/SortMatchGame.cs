/*
 * Sets up the sort variant of the match game on top of MatchGame's behaviours: a sortable list
 * panel with right labels and shuffled face-up tiles, a restart tool combining restartable and
 * timer restarts, reveal answers, list-sort dragging that marks tiles on drop, an unsorted spinner
 * picker tool and grouped zoom.
 */
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.Behaviours.Input.Drag;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Validity;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox;
namespace MILATOR.Wordwall.Core.Games.Match
{
    /// <summary>
    /// Sort game (unsorted tile). match activity.
    /// </summary>
    internal class SortMatchGame : MatchGame
    {
        public override int InternalGameId { get { return 3; } }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            AddBehaviour(new Behaviours.ObjectPanel.ListSortObjectPanelBehaviour(LabelAlignEnum.Right, FaceEnum.Front, ShuffleEnum.Shuffle));

            AddBehaviour(new Behaviours.Tool.Restart.MultiRestartToolBehaviour(
                    new Behaviours.Tool.Restart.RestartableRestartToolBehaviour(),
                    new Behaviours.Tool.Restart.TimerRestartToolBehaviour()));            

            AddBehaviour(new Behaviours.Tool.RevealAnswers.RevealableRevealAnswersToolBehaviour());
            
            // MarkOnDrop is passed here, whereas the unscramble match game drags with DontMark.
            AddBehaviour(new Behaviours.Input.Drag.ListSortDragInputBehaviour(MarkingEnum.MarkOnDrop));

            AddBehaviour(new Behaviours.Tool.UnsortedSpinnerPickerToolBehaviour());
            AddBehaviour(new Behaviours.Zoom.GroupedZoomBehaviour());
       }

        public override int ListRanking
        {
            // Sort ranks 1 among the match games shown.
            get { return 1; }
        }
    }
}
