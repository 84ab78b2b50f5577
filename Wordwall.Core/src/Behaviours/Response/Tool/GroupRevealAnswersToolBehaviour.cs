/*
 * Reveals the correct arrangement of a group-sorting poll. If the shared tracker says the poll is
 * running, the poll is stopped first with a permanent notice and a Stopped status sent to
 * webgames. Every tile is then moved to its correct group and position, marked sorted, turned to
 * its back face and recounted. Finally the panel is rearranged and all tiles are unobscured.
 */
using System.Linq;
using MILATOR.Wordwall.Core.Behaviours.Response.Tool;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.Behaviours.Tool;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;
using MILATOR.Webgames.Shared;
using MILATOR.Response.Webgame.Game;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Tool
{
    internal class GroupRevealAnswersToolBehaviour : RevealAnswersToolBehaviour
    {
        private readonly MatchedResults results;
        private readonly InProgressTracker tracker;

        public GroupRevealAnswersToolBehaviour(MatchedResults results, InProgressTracker tracker)
        {
            this.results = results;
            this.tracker = tracker;
        }

        public override void Run()
        {
            Game.InvokeObjectEventSound(SoundEnum.GameReveal);
            Game.InvokeObjectEventZoom((ObjectDatas.ObjectData)null);

            if (tracker.IsInProgress)
            {
                Game.InvokeGameEventDisplayProgress(Resources.GamePollStopped, DisplayProgressEnum.HighPriorityPermanent);
                // Cleared here so a later reveal does not announce the stop again.
                tracker.IsInProgress = false;

                Game.InvokeWebgameCommandGameStatus(GameStatusEnum.Stopped, null);
            }

            // Every tile must be a GroupListSortTileData; otherwise the cast in the foreach throws
            // InvalidCastException.
            foreach (GroupListSortTileData tile in Game.ViewModel.Tiles)
            {
                tile.Group = tile.CorrectGroup;
                tile.PositionWithinGroup = tile.CorrectPositionWithinGroup;
                tile.IsUnsorted = false;
                tile.FaceShown = MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations.FaceEnum.Back;
                ResponseHelper.UpdateTileCount(results, (IAnswerableTileData)tile);
                Game.InvokeObjectEventUpdate(tile);
            }

            Game.InvokePanelEventArrange();

            Game.InvokeObjectEventSound(SoundEnum.GameReveal);
            Game.InvokeGameEventPollStatusChanged(PollEnum.PollingInProgress);
            Game.UnobscureAll();
        }

        protected override bool IsRevealAnswersAllowed()
        {
            // Reveal is offered while any tile is obscured or any tile reports a reveal available;
            // the Cast throws if a tile is not a GroupListSortTileData.
            return Game.IsAnyTileObscured || Game.ViewModel.Tiles.Cast<GroupListSortTileData>().Any(tile => tile.IsRevealAvailable);
        }
    }
}
