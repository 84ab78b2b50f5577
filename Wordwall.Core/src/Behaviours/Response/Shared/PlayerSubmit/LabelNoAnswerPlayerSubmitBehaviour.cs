/*
 * Records web players' pins for a labelling game that has no set answers. Each pin's coordinates
 * are stored against the label the player chose, and that label's count is refreshed. While no
 * label is selected in the shared tracker, a player whose answer count reaches the number of
 * labels has their chip moved right and rewarded. While a label is selected, only pins for that
 * label move the player's chip to the pin's point on the first image, with a sound. Pins for other
 * labels just update the results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Poll;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Trackers;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Image;
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Spoke;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Label;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;
using MILATOR.Wordwall.Core.View;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Response.Webgame.Game;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit
{    
    class LabelNoAnswerPlayerSubmitBehaviour : InactivePlayerSubmitBehaviour
    {
        //shared objects
        private readonly LabelResults results;
        private readonly ObjectTracker tracker;

        /// <summary>
        /// Label tiles in view-model order, cached on the first submission that passes the timer
        /// check; choice indexes into it.
        /// </summary>
        private List<TileData> labels;

        //constructors
        public LabelNoAnswerPlayerSubmitBehaviour(LabelResults results, ObjectTracker tracker)
        {
            this.results = results;
            this.tracker = tracker;
        }

        //interface methods
        public override void OnWebgameCommandSubmitPin(int choice, double x, double y, int answer, int playerId)
        {
            if (Game.IsTimerExpired)
            {
                return;
            }

            WebgamePlayer player = Game.Register.FindWebgamePlayer(playerId);

            if (labels == null)
            {
                labels = Game.ViewModel.Tiles.FindAll(t => ((LabelTileData)t).Type == LabelTileEnum.Label);
            }

            // The pin itself is the answer, so only the label index is range-checked. With 3
            // labels, choices 0 to 2 are accepted.
            if (player != null && choice >= 0 && choice < labels.Count)
            {
                TileData tile = labels[choice];
                PinPoint answerPin = new PinPoint(x, y);

                results.SetAnswer(player, tile, answerPin);
                ResponseHelper.UpdateTileCount(results, (LabelTileData)tile);
                Game.InvokeObjectEventUpdate(tile);

                // Submissions are stored whether or not a label is selected; the tracker only
                // decides how the chip reacts.
                if (tracker.Object == null)
                {
                    if (results.GetSum(player) == labels.Count)
                    {
                        Game.InvokeChipEventMoveRight(player);
                        Game.InvokeChipEventAnimate(player, ChipAnimateEnum.SmallReward);
                    }
                }
                else if (tile == tracker.Object)
                {
                    // Pin coordinates are placed on the first image, so the view model must hold
                    // at least one image.
                    Game.InvokeChipEventMove(player, Game.ViewModel.Images[0], answerPin.X, answerPin.Y);
                    Game.InvokeObjectEventSound(SoundEnum.ChipMinor);
                }
            }
        }
    }
}
