/*
 * Records web players' answers for label tiles into shared matched results while a poll is in
 * progress. Each pin submission names a label by its index among the label tiles and gives a
 * one-based answer. The answer is stored zero-based, the tile's count is refreshed and the choice
 * is logged. A player's chip moves right with a reward when their answer count equals the number
 * of labels.
 */
using System;
using System.Collections.Generic;
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Image;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Response.Webgame.Game;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit
{
    class LabelAnswerPlayerSubmitBehaviour : InactivePlayerSubmitBehaviour
    {
        //shared objects
        private readonly MatchedResults results;
        private readonly InProgressTracker status;

        //logging interfaces
        private readonly IMultichoiceSubmitInterface log;

        /// <summary>
        /// Label tiles in view-model order. The list is built on the first submission that passes
        /// the timer and poll checks and reused afterwards; choice indexes into it.
        /// </summary>
        private List<TileData> labels;

        //constructors
        public LabelAnswerPlayerSubmitBehaviour(MatchedResults results, InProgressTracker status, IMultichoiceSubmitInterface log)
        {
            this.results = results;
            this.status = status;
            this.log = log;
        }

        //interface methods
        public override void OnWebgameCommandSubmitPin(int choice, double x, double y, int answer, int playerId)
        {
            if (Game.IsTimerExpired)
            {
                return;
            }

            if (!status.IsInProgress)
            {
                return;
            }

            WebgamePlayer player = Game.Register.FindWebgamePlayer(playerId);

            if (labels == null)
            {
                // FindAll casts every tile to LabelTileData and keeps only Label tiles, so pins
                // are not counted.
                labels = Game.ViewModel.Tiles.FindAll(t => ((LabelTileData)t).Type == LabelTileEnum.Label);
            }
            // answer is one-based, so values of 0 or less are ignored. For example, choice 2 with
            // answer 3 stores answer 2 on the third label tile. The x and y coordinates are not
            // used.
            if (player != null && choice >= 0 && choice < labels.Count && answer > 0)
            {
                TileData tile = labels[choice];

                results.SetAnswer(player, tile, answer-1);
                ResponseHelper.UpdateTileCount(results, (LabelTileData)tile);
                Game.InvokeObjectEventUpdate(tile);

                // Completion compares the player's sum with labels.Count. With 4 labels, the
                // reward fires when GetSum reports 4.
                if (results.GetSum(player) == labels.Count)
                {
                    Game.InvokeChipEventMoveRight(player);
                    Game.InvokeChipEventAnimate(player, ChipAnimateEnum.SmallReward);
                    ResponseHelper.DisplayPlayerSubmitted(Game, player);
                }

                // Logged after the results and chip updates, with the zero-based answer.
                log.SubmitMultichoice(player, choice, answer - 1);
            }
        }
    }
}
