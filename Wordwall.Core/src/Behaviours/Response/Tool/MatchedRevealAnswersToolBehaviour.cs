/*
 * Reveals the answers of a matched-response game. If the shared tracker says the poll is running,
 * the poll is stopped first with a permanent notice and a Stopped status sent to webgames. Each
 * tile then reveals itself, turns to its back face and gets its count rebuilt in the way the
 * reveal mode asks. Finally the panel is rearranged and all tiles are unobscured.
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
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Tool
{
    internal class MatchedRevealAnswersToolBehaviour : RevealAnswersToolBehaviour
    {
        private readonly MatchedResults results;
        private readonly InProgressTracker tracker;
        /// <summary>
        /// Selects how each tile's count is rebuilt after the reveal, with the same modes as the
        /// matched restart tool.
        /// </summary>
        private readonly MatchedRevealEnum mode;
        public MatchedRevealAnswersToolBehaviour(MatchedResults results, InProgressTracker tracker, MatchedRevealEnum mode)
        {
            this.results = results;
            this.mode = mode;
            this.tracker = tracker;
        }

        public override void Run()
        {
            Game.InvokeObjectEventSound(SoundEnum.GameReveal);
            Game.InvokeObjectEventZoom((ObjectDatas.ObjectData)null);

            // The stop notice and the Stopped status go out only once, because clearing the flag
            // makes later reveals skip this block.
            if (tracker.IsInProgress)
            {
                Game.InvokeGameEventDisplayProgress(Resources.GamePollStopped, DisplayProgressEnum.HighPriorityPermanent);
                tracker.IsInProgress = false;

                Game.InvokeWebgameCommandGameStatus(GameStatusEnum.Stopped, null);
            }

            // Passed unchanged to every tile, so with five tiles RankingScore gives each one 4.
            var index = Game.ViewModel.Tiles.Count - 1;
            // Each tile must implement IRevealableTileData, and Markable tiles must also implement
            // IAnswerableTileData, or the casts throw InvalidCastException.
            foreach (var tile in Game.ViewModel.Tiles)
            {
                ((IRevealableTileData)tile).Reveal();
                tile.FaceShown = MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations.FaceEnum.Back;
                // A mode not listed here gets no count update.
                switch (mode)
                {
                    case MatchedRevealEnum.RankingScore:
                        ResponseHelper.UpdateTileCount(results, tile, index);
                        break;
                    case MatchedRevealEnum.Markable:
                        ResponseHelper.UpdateTileCount(results, (IAnswerableTileData)tile);
                        break;
                    case MatchedRevealEnum.VoteCount:
                        ResponseHelper.UpdateTileCount(results, tile, 0);
                        break;
                }
                Game.InvokeObjectEventUpdate(tile);
            }

            Game.InvokePanelEventArrange();

            Game.InvokeObjectEventSound(SoundEnum.GameReveal);
            Game.InvokeGameEventPollStatusChanged(PollEnum.PollingInProgress);
            Game.UnobscureAll();
        }

        protected override bool IsRevealAnswersAllowed()
        {
            // Reveal is allowed while any tile is obscured or any tile can still be revealed; the
            // Cast throws if a tile does not implement IRevealableTileData.
            return Game.IsAnyTileObscured || Game.ViewModel.Tiles.Cast<IRevealableTileData>().Any(tile => tile.IsRevealAvailable);
        }
    }
}
