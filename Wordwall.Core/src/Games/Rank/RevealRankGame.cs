/*
 * Sets up the reveal variant of the rank game on top of RankGame's behaviours: a face-down list
 * panel in entered order indexed by rank, swipe-to-flip input, a combined restartable and timer
 * restart tool, reveal answers, grouped zoom and a validity check.
 */
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Validity;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox;
using MILATOR.Wordwall.Toolbox.TextAndNumber;
namespace MILATOR.Wordwall.Core.Games.Rank
{
    /// <summary>
    /// Reveal game. Sort activity.
    /// </summary>
    internal class RevealRankGame : RankGame
    {
        public override int InternalGameId { get { return 2; } }

        public override int ListRanking { get { return 3; } }

        protected override void InitializeBehaviours()
        {
            // Unlike the sort and unscramble rank games, nothing here depends on isArbitary, so
            // the set of behaviours added is fixed.
            base.InitializeBehaviours();

            // Face down, kept in order, labels on the left; IndexEnum.Rank is passed unlike the
            // match reveal.
            AddBehaviour(new Behaviours.ObjectPanel.ListObjectPanelBehaviour(LabelAlignEnum.Left, FaceEnum.Back, ShuffleEnum.DontShuffle, IndexEnum.Rank));
            
            AddBehaviour(new Behaviours.Input.SwipeToFlipGestureInputBehaviour(false));

            AddBehaviour(new Behaviours.Tool.Restart.MultiRestartToolBehaviour(
                new Behaviours.Tool.Restart.RestartableRestartToolBehaviour(),
                new Behaviours.Tool.Restart.TimerRestartToolBehaviour()));
            
            AddBehaviour(new Behaviours.Tool.RevealAnswers.RevealableRevealAnswersToolBehaviour());

            AddBehaviour(new Behaviours.Zoom.GroupedZoomBehaviour());
            // Only this rank game adds a validity behaviour, configured with ValidIfNotChecked and
            // the MessageNoArbitaryBody text.
            AddBehaviour(new SingleWithCheckValidityBehaviour(CheckValidityEnum.ValidIfNotChecked, Resources.MessageNoArbitaryBody));
        }
    }
}
