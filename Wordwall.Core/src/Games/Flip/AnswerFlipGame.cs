/*
 * Base for flip games that players answer. It builds on FlipGame's grid, zoom, tool and hover
 * behaviours but replaces several of them: the grid becomes host and webgame grids that forbid
 * bonding, and the flip tools become leaderboard, reveal-answers and hard-restart tools. The hover
 * gestures are re-added together with swipe-to-flip under ActivateOnPostGameOverProgress. One
 * AnswerResults and the TextAnswerLogBehaviour built from it are kept in protected fields, so
 * subclasses can hand them to their submit behaviours.
 */
using MILATOR.Wordwall.Core.Behaviours;
using MILATOR.Wordwall.Core.Behaviours.Build;
using MILATOR.Wordwall.Core.Behaviours.GameOver;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.Input.Chip;
using MILATOR.Wordwall.Core.Behaviours.Log;
using MILATOR.Wordwall.Core.Behaviours.ObjectPanel;
using MILATOR.Wordwall.Core.Behaviours.Response.Shared.Tool;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.Behaviours.Tool;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;

namespace MILATOR.Wordwall.Core.Games.Flip
{
    internal abstract class AnswerFlipGame : FlipGame
    {
        protected readonly AnswerResults results;
        protected readonly TextAnswerLogBehaviour log;

        protected AnswerFlipGame()
        {
            results = new AnswerResults();
            log = new TextAnswerLogBehaviour(results);
        }

        protected override void InitializeBehaviours()
        {
            base.InitializeBehaviours();
            // Removes the panel FlipGame registered. This must come after
            // base.InitializeBehaviours, or FlipGame would add its panel afterwards and both
            // panels would remain.
            RemoveBehaviour(typeof (IObjectPanelBehaviour));
            AddBehaviour(new GridObjectPanelBehaviour(BondingAllowedEnum.NoBonding, SidedEnum.Double, FaceEnum.Front, false, true), BuildContextEnum.Host);
            AddBehaviour(new GridObjectPanelBehaviour(BondingAllowedEnum.NoBonding, SidedEnum.Double, FaceEnum.Front, false, true), BuildContextEnum.Webgame);
            AddBehaviour(new CorrectAndIncorrectOnFrontBuildBehaviour());
            AddBehaviour(new MirrorFrontOnBackTopBuildBehaviour());   
            // Clears FlipGame's show-fronts, show-backs, shuffle and picker tools before the new
            // tools are added, so removal by type cannot reach the new ones.
            RemoveBehaviour(typeof (IToolBehaviour));
            AddBehaviour(new LeaderboardToolBehaviour());
            AddBehaviour(new JoypadAnswerRevealAnswersToolBehaviour());
            AddBehaviour(new HardRestartToolBehaviour());
            AddBehaviour(log);
            // The hover gestures from FlipGame are removed so they can be registered again below
            // with ActivateOnPostGameOverProgress.
            RemoveBehaviour(typeof (HoverToHighlightGestureInputBehaviour));
            RemoveBehaviour(typeof (HoverToAdornGestureInputBehaviour));
            AddBehaviour(new HoverToHighlightGestureInputBehaviour(), ActivateOnPostGameOverProgress);
            AddBehaviour(new HoverToAdornGestureInputBehaviour(), ActivateOnPostGameOverProgress);
            AddBehaviour(new SwipeToFlipGestureInputBehaviour(false), ActivateOnPostGameOverProgress);
            AddBehaviour(new TapChipToFollowChipInputBehaviour());
            AddBehaviour(new AnswerGameOverBehaviour());
        }

        /// <summary>
        /// Subclasses may override this; WordpadAnswerFlipGame returns 4 instead.
        /// </summary>
        public override int InternalGameId
        {
            get { return 6; }
        }
    }
}
