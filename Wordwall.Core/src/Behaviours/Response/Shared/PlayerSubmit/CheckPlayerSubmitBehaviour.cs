using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Behaviours.Log;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Trackers;
using MILATOR.Wordwall.Core.Games;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit
{
    /// <summary>
    /// A web pupil ticks or unticks the items of a checklist: each field of the submission is an
    /// item (sent as the page) and its choice, non-zero for ticked. The item's count, the log
    /// and the pupil's chip follow; the chip moves right once every item is ticked.
    /// </summary>
    class CheckPlayerSubmitBehaviour : InactivePlayerSubmitBehaviour
    {
        private readonly CheckResults results;
        private readonly CheckLogBehaviour log;
        private readonly ObjectTracker tracker;

        public CheckPlayerSubmitBehaviour(CheckResults results, CheckLogBehaviour log, ObjectTracker tracker)
        {
            this.results = results;
            this.log = log;
            this.tracker = tracker;
        }

        public override void OnWebgameCommandSubmitChoice(int choice, int? page, int playerId)
        {
            var player = Game.Register.FindWebgamePlayer(playerId);
            if (player == null || page == null || page.Value < 0 || page.Value >= Game.ViewModel.Checks.Count)
            {
                return;
            }
            var check = Game.ViewModel.Checks[page.Value];
            bool isChecked = choice != 0;
            // Sending the same state again changes nothing.
            if (results.GetChecked(player, check) == isChecked)
            {
                return;
            }
            results.SetChecked(player, check, isChecked);
            check.Count = results.GetCheckCount(check);
            Game.InvokeObjectEventUpdate(check);
            log.SubmitCheck(player, page.Value, isChecked);

            ResponseHelper.MoveChipLeftOrRight(Game, player, results, tracker);
            if (isChecked && results.IsFirstTime(player, check))
            {
                Game.InvokeChipEventAnimate(player, ChipAnimateEnum.SmallReward);
            }
            if (results.GetCheckCount(player) == Game.ViewModel.Checks.Count)
            {
                ResponseHelper.DisplayPlayerSubmitted(Game, player);
            }
        }
    }
}
