/*
 * Menu tool that ends a poll and reveals its results. Obscured content is uncovered, and a running
 * poll is announced as stopped with a reveal sound and a Stopped status sent to the webgame. The
 * status then becomes SumResults, tile backs are shown silently and chips are moved according to
 * the selection results. The menu entry is disabled while another tool runs or once results are
 * already being summed.
 */
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.Behaviours.Tool;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;
using MILATOR.Webgames.Shared;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.Tool
{
	class ShowPollResultsToolBehaviour : ToolBehaviour
	{
		private readonly ISelectionResults results;
		private readonly IPollStatusTracker status;

		public ShowPollResultsToolBehaviour(ISelectionResults results, IPollStatusTracker status)
		{
			this.results = results;
			this.status = status;
		}

		public override void Run()
		{
			Game.UnobscureAll();

			if (status.IsPollingInProgress)
			{
				Game.InvokeGameEventDisplayProgress(Resources.GamePollStopped, DisplayProgressEnum.HighPriorityPermanent);
				Game.InvokeObjectEventSound(SoundEnum.GameReveal, null);
				Game.InvokeWebgameCommandGameStatus(GameStatusEnum.Stopped);
			}

			// The status is set even when polling had already stopped. This disables this tool's
			// menu entry from then on.
			status.PollStatus = PollEnum.SumResults;
			Game.ShowTileBacks(PlaySoundEnum.Silent);
			ResponseHelper.MoveChipsLeftOrRight(Game, results);
		}

		public override MenuCommand MenuCommand
		{
			get { return new MenuCommand(this, Localization.Resources.MenuShowResults, AlwaysVisible, IsToolEnabled, 10); }
		}

		private bool IsToolEnabled()
		{
			return !Game.IsToolRunning && status.PollStatus != PollEnum.SumResults;
		}
	}
}
