/*
 * Sets up the webgame label game in one of two modes, chosen by the inherited hasPins flag. With
 * pins, one MatchedResults and one InProgressTracker feed the log, submit, tap, reveal and restart
 * behaviours, and a leaderboard is added. Without pins, submissions go into LabelResults, chips
 * can be tapped to zoom, and there is no log, reveal tool or leaderboard. Both modes then add the
 * same build, validity, start and render behaviours.
 */
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.Input.Chip;
using MILATOR.Wordwall.Core.Behaviours.Input.Gesture;
using MILATOR.Wordwall.Core.Behaviours.Log;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerStart;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.Tool;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Interface;
using MILATOR.Wordwall.Core.Behaviours.Response.Webgame.Render;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Trackers;
using MILATOR.Wordwall.Core.Behaviours.Tool.RevealAnswers;
using MILATOR.Wordwall.Core.Behaviours.Validity;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Games.Label
{
    internal class WebgameLabelGame : LabelGame
    {
        /// <summary>
        /// Each is created once in the constructor. Which of them are used depends on the branch
        /// taken in InitializeBehaviours; inProgress and objectSelection are used by both branches.
        /// </summary>
        private readonly LabelResults labelResults;
        private readonly MatchedResults matchedResults;
        private readonly InProgressTracker inProgress;
        private readonly ObjectTracker objectSelection;

        public WebgameLabelGame()
        {
            labelResults = new LabelResults();
            matchedResults = new MatchedResults();
            inProgress = new InProgressTracker();
            objectSelection = new ObjectTracker();
        }

        protected override void InitializeBehaviours()
        {
            // Must come first, because the base method sets hasPins, which the branch below reads.
            base.InitializeBehaviours();

            if (hasPins)
            {
                // Kept in a local so the submit behaviour below writes to this same log instance.
                var labelLog = new LabelLogBehaviour(matchedResults);
                AddBehaviour(labelLog);

                AddBehaviour(new AnswerLabelWebgameInterfaceBehaviour());
                // The two panels differ: the host shows answer places and chip areas in a
                // vertical-only container, while the webgame shows answer places only and allows
                // either orientation.
                AddBehaviour(new LabelObjectPanelBehaviour(AnswerDisplayEnum.DisplayAnswerPlacesAndChipAreas, PinDisplayEnum.DisplayPins, LabelContainerOrientationEnum.VerticalOnly),
                             BuildContextEnum.Host);
                AddBehaviour(new LabelObjectPanelBehaviour(AnswerDisplayEnum.DisplayAnswerPlaces, PinDisplayEnum.DisplayPins, LabelContainerOrientationEnum.HorizontalOrVertical),
                             BuildContextEnum.Webgame);

                AddBehaviour(new LabelAnswerPlayerSubmitBehaviour(matchedResults, inProgress, labelLog));
                AddBehaviour(new TapLabelToShowChipsGestureInputBehaviour(matchedResults, objectSelection, inProgress));
                AddBehaviour(new LabelRevealAnswersToolBehaviour(matchedResults, objectSelection, inProgress));

                AddBehaviour(new LabelRestartToolBehaviour(matchedResults, inProgress));
                AddBehaviour(new LeaderboardToolBehaviour());
            }
            else
            {
                AddBehaviour(new NoAnswerLabelWebgameInterfaceBehaviour());
                // The host panel leaves out pins while the webgame panel below displays them; both
                // leave out answers.
                AddBehaviour(new LabelObjectPanelBehaviour(AnswerDisplayEnum.DontIncludeAnswers, PinDisplayEnum.DontIncludePins, LabelContainerOrientationEnum.VerticalOnly), BuildContextEnum.Host);
                AddBehaviour(new LabelObjectPanelBehaviour(AnswerDisplayEnum.DontIncludeAnswers, PinDisplayEnum.DisplayPins, LabelContainerOrientationEnum.HorizontalOrVertical),
                             BuildContextEnum.Webgame);

                AddBehaviour(new LabelNoAnswerPlayerSubmitBehaviour(labelResults, objectSelection));
                AddBehaviour(new TapLabelToShowChipsGestureInputBehaviour(labelResults, objectSelection));
                AddBehaviour(new TapChipToZoomChipInputBehaviour());

                // Restart gets labelResults here, but the same inProgress tracker as the pinned
                // branch.
                AddBehaviour(new LabelRestartToolBehaviour(labelResults, inProgress));
            }

            AddBehaviour(new ZeroOnFrontBottomBuildBehaviour(), BuildContextEnum.Host);
            // The content counts as valid only when it has items; otherwise the localized
            // labels-required message is used.
            AddBehaviour(new SingleWithImageValidityBehaviour(ItemsValidityEnum.ValidIfHasItems, Resources.GameLabelLabelsRequired));
            AddBehaviour(new ChipBaysBuildBehaviour(), BuildContextEnum.Host);
            AddBehaviour(new AtSidePlayerStartBehaviour());
            AddBehaviour(new SimpleTileRenderBehaviour());
        }

        public override int ListRanking { get { return 3; } }

        public override int InternalGameId { get { return 4; } }
    }
}
