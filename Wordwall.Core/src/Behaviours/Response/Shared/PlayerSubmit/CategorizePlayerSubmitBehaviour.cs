/*
 * Records category-sorting answers from two kinds of player device into shared matched results
 * while a poll is running. A web player submits all choices at once: the whole set replaces the
 * old one, each non-null choice is logged with its position, and every category tile's count is
 * refreshed. That player's chip is rewarded only if the set differs from before. A handheld player
 * answers one category at a time, the category being the tile of its current zone; once no
 * category is left unanswered, the chip moves right and the player is sent to the game-over zone.
 * Both paths ignore input after the timer expires or once the poll tracker is no longer in
 * progress.
 */
using System;
using System.Collections.Generic;
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Image;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Response.Webgame.Game;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit
{
    class CategorizePlayerSubmitBehaviour : InactivePlayerSubmitBehaviour
    {
        //shared objects
        private readonly MatchedResults results;

        //logging interfaces
        private readonly IMultichoiceSubmitInterface log;
        private readonly InProgressTracker tracker;

        //constructors
        public CategorizePlayerSubmitBehaviour(MatchedResults results, IMultichoiceSubmitInterface log, InProgressTracker tracker)
        {
            this.results = results;
            this.log = log;
            this.tracker = tracker;
        }

        //interface methods
        public override void OnWebgameCommandSubmitChoices(int[] choices, int? page, int playerId)
        {
            if (Game.IsTimerExpired)
            {
                return;
            }

            if (!tracker.IsInProgress)
            {
                return;
            }

            WebgamePlayer player = Game.Register.FindWebgamePlayer(playerId);
            if (player == null)
            {
                return;
            }          

            int?[] newChoices = ResponseHelper.ShiftChoicesForUnsorted(choices);
            // The old answers are read before SetAnswers overwrites them, so the change check
            // below compares the previous set with the new one.
            List<int?> oldChoices = results.GetAnswers(player, Game.ViewModel.Tiles);                                    
            results.SetAnswers(player, Game.ViewModel.Tiles, newChoices);

            int i = 0;
            foreach (int? newChoice in newChoices)
            {
                if (newChoice != null)
                {
                    // i is the position in newChoices. For example, newChoices of [null, 3, 1]
                    // logs choice 3 at index 1 and choice 1 at index 2, and logs nothing for index
                    // 0.
                    log.SubmitMultichoice(player, (int)newChoice, i);
                }
                i++;
            }

            //update categories
            foreach (CategorizeTileData tile in Game.ViewModel.Tiles)
            {
                ResponseHelper.UpdateTileCount(results, tile);
                Game.InvokeObjectEventUpdate(tile);
            }
            Game.InvokePanelEventArrange(AnimationEnum.Animated);

            // Resubmitting an identical set still refreshes the counts but skips the reward, the
            // chip move and the submitted message.
            if (ResponseHelper.HaveChoicesChanged(oldChoices, newChoices))
            {
                Game.InvokeChipEventAnimate(player, ChipAnimateEnum.SmallReward);
                Game.InvokeChipEventMoveRight(player);
                ResponseHelper.DisplayPlayerSubmitted(Game, player);                
            }
        }

        public override void OnPlayerCommandPoll(WordpadPlayer player, int choice)
        {
            if (Game.IsTimerExpired)
            {
                return;
            }

            if (!tracker.IsInProgress)
            {
                return;
            }

            if (player == null)
            {
                return;
            }

            // An answer counts only when the player's current zone holds a category tile. In any
            // other zone the answer is ignored.
            CategorizeTileData category = player.CurrentZone.Data as CategorizeTileData;
            if (category == null)
            {
                return;
            }
            int? oldChoice = results.GetAnswer(player, category);
            int index = category.Index;

            // A repeat of the stored choice returns before logging. A first answer compares null
            // with the choice and goes on.
            if (oldChoice == choice)
            {
                return;
            }

            log.SubmitMultichoice(player, choice, index);

            results.SetAnswer(player, category, choice);
            ResponseHelper.UpdateTileCount(results, category);
            Game.InvokeObjectEventUpdate(category);

            bool allAnswered = true;
            // Player.Answers is refreshed after every accepted answer. Completion needs every tile
            // answered, so answers of [0, null, 2] keep the player in play.
            List<int?> answers = results.GetAnswers(player, Game.ViewModel.Tiles);
            foreach (int? answer in answers)
            {
                if (answer == null)
                {
                    allAnswered = false;
                    break;
                }
            }
            player.Answers = answers;

            if (allAnswered)
            {
                Game.InvokeChipEventMoveRight(player);
                Game.InvokeChipEventAnimate(player, ChipAnimateEnum.SmallReward);
                ResponseHelper.DisplayPlayerSubmitted(Game, player);
                
                // A player who has finished is moved to the game-over zone, and the device is told
                // to update.
                player.CurrentZone = Game.ZoneMap.GameOver;
                Game.InvokePlayerEventUpdate(player, null);
            }
        }
    }
}
