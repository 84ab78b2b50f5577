/*
 * A restart tool that only announces a temporary high-priority restarted message and marks the
 * shared InProgressTracker as running again; no results or tiles are reset, and restart is always
 * allowed.
 */
using MILATOR.Response.Wordpad.Game;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.Tool
{
    class InProgressRestartToolBehaviour : RestartToolBehaviour
    {
        private readonly InProgressTracker tracker;

        public InProgressRestartToolBehaviour(InProgressTracker tracker)
        {
            this.tracker = tracker;
        }

        public override void Run()
        {
            Game.InvokeGameEventDisplayProgress(Resources.GamePollRestarted,DisplayProgressEnum.HighPriorityTemporary);
            // Setting this flag reopens submission handlers that check the same tracker, such as
            // the missing-word submit behaviour.
            tracker.IsInProgress = true;
        }

        public override bool IsRestartAllowed()
        {
            return true;
        }
    }
}
