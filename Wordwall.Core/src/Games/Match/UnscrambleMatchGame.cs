/*
 * Sets up the unscramble variant of the match game on top of MatchGame's behaviours: a list panel
 * with right labels and shuffled face-up tiles, a combined restartable and timer restart tool, a
 * stepwise reveal-answers tool for markable tiles, tile dragging without marking, and grouped
 * zoom.
 */
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.Behaviours.Input.Drag;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Validity;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Games.Match
{
    /// <summary>
    /// Match game where the player uses the word panel to unscramble matching items across several tiles.
    /// </summary>
    internal class UnscrambleMatchGame : MatchGame
    {
        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();

            AddBehaviour(new Behaviours.ObjectPanel.ListObjectPanelBehaviour(LabelAlignEnum.Right, FaceEnum.Front, ShuffleEnum.Shuffle));

            AddBehaviour(new Behaviours.Tool.Restart.MultiRestartToolBehaviour(
                new Behaviours.Tool.Restart.RestartableRestartToolBehaviour(),
                new Behaviours.Tool.Restart.TimerRestartToolBehaviour()));
            
            // Unlike the reveal and sort match games, which add
            // RevealableRevealAnswersToolBehaviour, this one uses the markable stepwise tool.
            AddBehaviour(new Behaviours.Tool.RevealAnswers.MarkableStepwiseRevealAnswersToolBehaviour(true));

            AddBehaviour(new Behaviours.Input.Drag.TileDragInputBehaviour(MarkingEnum.DontMark));

            AddBehaviour(new Behaviours.Zoom.GroupedZoomBehaviour());
        }

        public override int InternalGameId { get { return 4; } }

        public override int ListRanking
        {
            get { return 2; }
        }
    }
}
