/*
 * Menu tool that toggles the shared ChipPositionTracker and then moves chips to match the
 * selection results for the new position. The menu label follows the tracker: it offers to hide
 * the choices while chips sit on them, and to show them otherwise.
 */
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.Behaviours.Tool;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects;
using MILATOR.Wordwall.Core.Behaviours.Helpers;

using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.Tool
{
	class ToggleGraphChipsToolBehaviour : ToolBehaviour
	{
		private readonly ISelectionResults results;
		private readonly ChipPositionTracker tracker;
		private readonly IPollStatusTracker status;

        public ToggleGraphChipsToolBehaviour(ISelectionResults results, ChipPositionTracker tracker, IPollStatusTracker status)
        {
            this.results = results;
            this.tracker = tracker;
			this.status = status;
        }

		public override void Run()
        {
            // The toggle must come first, because MoveChipsToResult places chips according to the
            // tracker's updated status.
            tracker.Toggle();

            GraphHelper.MoveChipsToResult(Game, results, tracker);
        }


		public override MenuCommand MenuCommand
		{
            get { return new MenuCommand(this, tracker.Status == ChipPositionEnum.OnChoices ? Resources.GameHideChoices : Resources.GameShowChoices, AlwaysVisible, IsToolEnabled, 11); }
		}

        private bool IsToolEnabled()
        {
            // The tool is enabled whenever no other tool is running, whatever the poll status.
            return !Game.IsToolRunning;
        }
    }
}
