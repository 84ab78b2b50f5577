/*
 * Records poll votes from webgame and Wordpad players while a poll is running and the timer has
 * not expired. Each vote stores the player's chosen tile in the shared ISelectionResults and
 * recounts both the old and the new tile. It then updates both tiles in the view, animates the
 * player's chip and moves it right, logs the answer and shows that the player has submitted.
 * Choosing the same tile again changes nothing. When there are more tiles than letters in the poll
 * alphabet, Wordpad players pick a tile with two letter presses, which MatchDoubleLetterCombo
 * resolves.
 */
using MILATOR.Response.Webgame.Game;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Response.Wordpad.Interface.Font;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Toolbox.TextAndNumber;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit
{
	class PollPlayerSubmitBehaviour : InactivePlayerSubmitBehaviour
	{
		private readonly ISelectionResults results;
		private readonly IPollStatusTracker status;
		private readonly IMultichoiceSubmitInterface log;

		public PollPlayerSubmitBehaviour(ISelectionResults results, IPollStatusTracker status, IMultichoiceSubmitInterface log)
		{
			this.results = results;
			this.status = status;
			this.log = log;
		}

		public override void OnWebgameCommandSubmitChoice(int choice, int? page, int playerId)
		{
			// Votes are accepted only while polling is in progress and the timer has not expired.
			// Once the status moves to SumResults, votes are dropped.
			if (Game.IsTimerExpired || ! status.IsPollingInProgress)
			{
				return;
			}

			var player = Game.Register.FindWebgamePlayer(playerId);
			if (player != null)
			{
                if (choice >= 0 && choice < Game.ViewModel.Tiles.Count)
				{
                    var newTile = Game.ViewModel.Tiles[choice];
					var oldTile = (TileData)results.GetSelection(player);
					// Picking the tile already chosen is a no-op, so counts, chip moves and log
					// entries are not repeated.
					if (oldTile != newTile)
					{
						// The selection is replaced before any recount, so the old tile's count no
						// longer includes this player and the new tile's count does.
						results.SetSelection(player, newTile);
                        if (oldTile != null)
                        {
                            ResponseHelper.UpdateTileCount(results, oldTile);
                            Game.InvokeObjectEventUpdate(oldTile);
                        }
                        ResponseHelper.UpdateTileCount(results, newTile);
                        Game.InvokeObjectEventUpdate(newTile);
						
						Game.InvokeChipEventAnimate(player, ChipAnimateEnum.SmallReward);
                        Game.InvokeChipEventMoveRight(player);

						// The webgame supplies the page as the question index, and that page may
						// be null.
						log.SubmitMultichoice(
							player: player,
							answer: choice,
							question: page
							);

						Game.DisplayPlayerSubmitted(player);
					}
				}
			}
		}

		public override void OnPlayerCommandPoll(WordpadPlayer player, int choice)
		{
			if (player.CurrentZone.IsLobby)
			{
				return;
			}
			
			if (Game.IsTimerExpired || ! status.IsPollingInProgress)
			{
				return;
			}

			// In a large poll the first letter press only records the letter and returns here. The
			// vote is made on the second press, with choice rewritten to the index of the matched
			// tile.
			if (! MatchDoubleLetterCombo(player, Game.ViewModel.Tiles.Count, ref choice))
            {
                return;
            }
			
			if (choice >= 0 && choice < Game.ViewModel.Tiles.Count)
			{
				var newTile = Game.ViewModel.Tiles[choice];
				var oldTile = (TileData)results.GetSelection(player);
				if (oldTile != newTile)
				{
					// Remove previous selection, if any.
					results.SetSelection(player, newTile);
					if (oldTile != null)
					{
						ResponseHelper.UpdateTileCount(results, oldTile);
                        Game.InvokeObjectEventUpdate(oldTile);
					}

					// Select the new tile.
					ResponseHelper.UpdateTileCount(results, newTile);

                    // Unlike webgame players, Wordpad players also move to the zone that holds the
                    // chosen tile.
                    var z = Game.ZoneMap.FindZone(newTile);
                    player.CurrentZone = z;
                    Game.InvokePlayerEventUpdate(player);

					Game.InvokeObjectEventUpdate(newTile);

					Game.InvokeChipEventAnimate(player, ChipAnimateEnum.SmallReward);
					Game.InvokeChipEventMoveRight(player);

					// Wordpad answers use the game's current page index as the question.
					log.SubmitMultichoice(
						player: player,
						answer: choice,
						question: Game.PageIndex
						);

					Game.DisplayPlayerSubmitted(player);
				}
			}
		}

		/// <summary>
		/// When every tile fits within the poll alphabet, this returns true with index unchanged.
		/// Otherwise PreviousLetter holds the first press, with -1 meaning no press yet. On the
		/// second press both orders of the two letters are compared against each tile's poll
		/// letter. A match resets PreviousLetter to -1 and sets index to that tile. With no match,
		/// the latest press becomes the new first letter. For example, presses of 0 then 1 build
		/// the pairs for 0+1 and for 1+0.
		/// </summary>
		private bool MatchDoubleLetterCombo(WordpadPlayer player, int pollableTileCount, ref int index)
        {
            if (pollableTileCount > FontHelper.PollAlphabet.Length)
            {
                if (player.PreviousLetter == -1)
                {
                    player.PreviousLetter = index;
                    return false;
                }

                string previousLetter = player.PreviousLetter.ToLetter(FontHelper.PollAlphabet) + index.ToLetter(FontHelper.PollAlphabet);
                string currentLetter = index.ToLetter(FontHelper.PollAlphabet) + player.PreviousLetter.ToLetter(FontHelper.PollAlphabet);
                // Columns are scanned in order, so the first column whose poll letter matches
                // either pair wins.
                for (int col = 0; col < pollableTileCount; col++)
                {
                    string pollLetter = ResponseHelper.GetPollLetter(col, pollableTileCount);
                    if ((previousLetter == pollLetter) || (currentLetter == pollLetter))
                    {
                        player.PreviousLetter = -1;
                        index = col;
                        return true;
                    }
                }

                player.PreviousLetter = index;
                return false;
            }
            return true;
        }
	}
}
