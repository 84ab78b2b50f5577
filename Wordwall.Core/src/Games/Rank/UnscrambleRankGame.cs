/*
 * Sets up the unscramble variant of the rank game on top of RankGame's behaviours: a left-labelled
 * list panel indexed by rank, a combined restartable and timer restart tool, tile dragging without
 * marking and grouped zoom, with the stepwise reveal-answers tool added only when isArbitary is
 * false.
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
    /// Unscramble game. sort activity.
    /// </summary>
    internal class UnscrambleRankGame : RankGame
    {
        protected override void InitializeBehaviours()
        {
            // Shuffling and the reveal tool both follow isArbitary as it stands after the base
            // call.
            base.InitializeBehaviours();

            // Only a fixed ordering is shuffled; with any order the tiles start as entered.
            AddBehaviour(new Behaviours.ObjectPanel.ListObjectPanelBehaviour(LabelAlignEnum.Left, FaceEnum.Front, isArbitary == true ? ShuffleEnum.DontShuffle : ShuffleEnum.Shuffle, IndexEnum.Rank));

            AddBehaviour(new Behaviours.Tool.Restart.MultiRestartToolBehaviour(
                new Behaviours.Tool.Restart.RestartableRestartToolBehaviour(),
                new Behaviours.Tool.Restart.TimerRestartToolBehaviour()));

            if(!isArbitary)
            {
                AddBehaviour(new Behaviours.Tool.RevealAnswers.MarkableStepwiseRevealAnswersToolBehaviour(true));
            }

            // Dragging never marks here, whatever isArbitary is, unlike the sort rank game.
            AddBehaviour(new Behaviours.Input.Drag.TileDragInputBehaviour(MarkingEnum.DontMark));
            
            AddBehaviour(new Behaviours.Zoom.GroupedZoomBehaviour());
        }

        public override int InternalGameId { get { return 4; } }

        public override int ListRanking { get { return 2; } }
    }
}
