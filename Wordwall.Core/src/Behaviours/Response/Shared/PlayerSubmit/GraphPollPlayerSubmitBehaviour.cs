/*
 * Records single-choice graph poll votes from web and handheld players in shared selection results
 * and keeps the values of the graph objects in step. For each vote the previous selection is read
 * and the new one stored. The values of the newly chosen and previously chosen objects are then
 * reset from the results' sums, and everything is redrawn. The chip goes either to the chosen
 * object's chip container or to the right, depending on the shared chip-position tracker, and the
 * vote is logged and rewarded. The handheld path also rejects lobby players and out-of-range
 * choices, and moves the player into the zone of the chosen object.
 */
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Trackers;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Image;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Response.Webgame.Game;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit
{
    class GraphPollPlayerSubmitBehaviour : InactivePlayerSubmitBehaviour
    {
        //shared objects
        private readonly ISelectionResults results;
        /// <summary>
        /// Only its Status is read. OnChoices sends chips to the chosen object's container, and any
        /// other value sends them right.
        /// </summary>
        private readonly ChipPositionTracker chipPositionTracker;

        //logging interfaces
        private readonly IMultichoiceSubmitInterface log;

        //constructors
        public GraphPollPlayerSubmitBehaviour(ISelectionResults results, ChipPositionTracker chipPositionTracker, IMultichoiceSubmitInterface log)
        {
            this.results = results;
            this.chipPositionTracker = chipPositionTracker;
            this.log = log;
        }

        //interface methods
        public override void OnWebgameCommandSubmitChoice(int choice, int? page, int playerId)
        {
            if (Game.IsTimerExpired)
            {
                return;
            }

            WebgamePlayer player = Game.Register.FindWebgamePlayer(playerId);
            if (player != null)
            {
                ObjectData selectedObject = GraphHelper.GetGraphSelection(Game.ViewModel, choice);
                // Read before SetSelection so the previous choice can be recounted after the
                // player moves away from it.
                ObjectData oldObject = results.GetSelection(player);

                // Graph selections must implement IScorableObjectData for this cast. The value is
                // set after SetSelection, so GetSum is read with this player's vote already
                // stored.
                IScorableObjectData data = (IScorableObjectData)selectedObject;
                results.SetSelection(player, selectedObject);
                data.SetValue(results.GetSum(selectedObject));

                if (oldObject != null)
                {
                    IScorableObjectData oldData = (IScorableObjectData)oldObject;
                    // If the player picks the same choice again, oldObject is that same object and
                    // its value is simply set again.
                    oldData.SetValue(results.GetSum(oldObject));                    
                    Game.InvokeObjectEventUpdate(oldObject);
                }

                // A full update follows the single update of the old object. The panel is then
                // arranged instantly, so values change without animation.
                Game.InvokeObjectEventUpdateAll();
                Game.InvokePanelEventArrange(AnimationEnum.Instant);

                if (chipPositionTracker.Status == ChipPositionEnum.OnChoices)
                {
                    ObjectData container = GraphHelper.GetGraphChipContainer(Game.ViewModel, choice);
                    Game.InvokeChipEventMove(player, container);
                }
                else
                {
                    Game.InvokeChipEventMoveRight(player);
                }
                
                // The web path passes the page through to the log; the handheld path below logs a
                // null page.
                log.SubmitMultichoice(player, choice, page);

                Game.InvokeChipEventAnimate(player, ChipAnimateEnum.SmallReward);
                ResponseHelper.DisplayPlayerSubmitted(Game, player);
            }
        }

        public override void OnPlayerCommandPoll(WordpadPlayer player, int choice)
        {
            // Players still in the lobby cannot vote.
            if (player.CurrentZone.IsLobby)
            {
                return;
            }

            if (Game.IsTimerExpired)
            {
                return;
            }

            // Out-of-range choices are ignored without feedback. For example, with 4 graph entries
            // only choices 0 to 3 are accepted.
            if (choice >= 0 && choice < GraphHelper.GetGraphCount(Game.ViewModel))
            {
                ObjectData selectedObject = GraphHelper.GetGraphSelection(Game.ViewModel, choice);
                ObjectData oldObject = results.GetSelection(player);

                IScorableObjectData data = (IScorableObjectData)selectedObject;
                results.SetSelection(player, selectedObject);
                data.SetValue(results.GetSum(selectedObject));

                if (oldObject != null)
                {
                    IScorableObjectData oldData = (IScorableObjectData)oldObject;
                    oldData.SetValue(results.GetSum(oldObject));
                    Game.InvokeObjectEventUpdate(oldObject);
                }

                Game.InvokeObjectEventUpdateAll();
                Game.InvokePanelEventArrange(AnimationEnum.Instant);

                if (chipPositionTracker.Status == ChipPositionEnum.OnChoices)
                {
                    ObjectData container = GraphHelper.GetGraphChipContainer(Game.ViewModel, choice);
                    Game.InvokeChipEventMove(player, container);
                }
                else
                {
                    Game.InvokeChipEventMoveRight(player);
                }

                log.SubmitMultichoice(player, choice, null);
                Game.InvokeChipEventAnimate(player, ChipAnimateEnum.SmallReward);
                ResponseHelper.DisplayPlayerSubmitted(Game, player);

                // Moves the handheld player into the zone found for the chosen object, then
                // updates their device.
                player.CurrentZone = Game.ZoneMap.FindZone(selectedObject);
                Game.InvokePlayerEventUpdate(player, null);
            }
        }
    }
}
