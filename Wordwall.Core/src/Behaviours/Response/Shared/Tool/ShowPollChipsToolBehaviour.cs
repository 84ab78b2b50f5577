using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.Behaviours.Tool;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.Tool
{
    /// <summary>
    /// Menu tool that shows who chose what: each pupil's chip moves onto the tile they chose,
    /// and the poll shows individual results. Running it again puts the chips back beside the
    /// board.
    /// </summary>
    class ShowPollChipsToolBehaviour : ToolBehaviour
    {
        private readonly ISelectionResults results;
        private readonly IPollStatusTracker status;

        public ShowPollChipsToolBehaviour(ISelectionResults results, IPollStatusTracker status)
        {
            this.results = results;
            this.status = status;
        }

        public override void Run()
        {
            if (status.PollStatus == PollEnum.IndividualResults)
            {
                status.PollStatus = PollEnum.SumResults;
                ResponseHelper.MoveChipsLeftOrRight(Game, results);
            }
            else
            {
                status.PollStatus = PollEnum.IndividualResults;
                ResponseHelper.MoveChipsToResult(Game, results, null);
            }
            Game.InvokeGameEventPollStatusChanged(status.PollStatus);
        }

        public override MenuCommand MenuCommand
        {
            get { return new MenuCommand(this, status.PollStatus == PollEnum.IndividualResults ? Resources.GameHideChoices : Resources.GameShowChoices, AlwaysVisible, IsToolEnabled, 11); }
        }

        private bool IsToolEnabled()
        {
            return !Game.IsToolRunning;
        }
    }
}
