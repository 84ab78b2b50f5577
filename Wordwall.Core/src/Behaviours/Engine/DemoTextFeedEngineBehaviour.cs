/*
 * Demo engine that drops text cards onto the feed, each titled from a fixed word list by run
 * index. On the first run it waits up to five 500 ms sleeps for the register to have players, then
 * copies and shuffles them under the register lock. Each run pops one player, attaches it to the
 * card and animates its chip; once the list is empty, cards carry no player. Each card becomes a
 * feed tile at place e.Index and is announced with a create event.
 */
using System;
using System.Collections.Generic;
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Threading;
using MILATOR.Wordwall.Toolbox.Collections;

namespace MILATOR.Wordwall.Core.Behaviours.Engine
{
    internal class DemoTextFeedEngineBehaviour : SilentBehaviour, IEngineBehaviour
    {
        private ThreadManager tm;
        /// <summary>
        /// Filled once and kept across restarts, so a second StartEngine continues from the players
        /// left.
        /// </summary>
        private List<Player> players;
        private readonly Random random = new Random();
        private readonly string[] previewTexts = {"apples",
                                                  "oranges",
                                                  "lemons",
                                                  "pears",
                                                  "grapes",
                                                  "cherry",
                                                  "melon",
                                                  "coconut",
                                                  "guava",
                                                  "apricot",
                                                  "raspberry",
                                                  "plum",
                                                  "date",
                                                  "gooseberry",
                                                  "quince",
                                                  "peach"};
        public void StartEngine()
        {
            StopEngine();

            // Capping at previewTexts.Length keeps previewTexts[e.Index] in range as long as
            // indexes stay below this value; with 16 words and 20 places the value passed is 16.
            tm = new ThreadManager(1000, Math.Min(Game.ViewModel.Places.Count, previewTexts.Length), Toolbox.Threading.ThreadProtectionEnum.Game);
            tm.Execute += (s, e) =>
            {
                var feedItem = new FeedItem(){Title = previewTexts[e.Index]};
                if (players == null)
                {
                    {
                        // Gives up after five checks, about 2.5 s, and then takes whatever players
                        // are registered, possibly none.
                        for (int i = 0; i < 5; i++)
                        {

                            int count;
                            lock (Game.Register)
                            {
                                count = Game.Register.Players.Count;
                            }
                            if (count != 0)
                            {
                                break;
                            }
                            System.Threading.Thread.Sleep(500);
                        }
                    }
                    lock (Game.Register)
                    {
                        // The snapshot is taken under the lock, so later registrations do not
                        // change this list.
                        players = new List<Player>();
                        // ReSharper disable once ConditionIsAlwaysTrueOrFalse
                        foreach (Player player in Game.Register.Players)
                        {
                            players.Add(player);
                        }
                        players.Shuffle();
                    }
                }
                if (players != null && players.Count > 0)
                {
                    // Removing from the end means each player appears on at most one card.
                    int index = players.Count - 1;
                    Player player2 = players[index];
                    players.RemoveAt(index);
                    feedItem.Player = player2;
                    Game.InvokeChipEventAnimate(player2, ChipAnimateEnum.BigReward);
                    Game.InvokeChipEventMoveRight(player2);
                }

                var feedTileData = new FeedTileData(feedItem, e.Index, e.Index); //This is a demo mode engine thus one is constructed.
                Game.ViewModel.Tiles.Add(feedTileData);
                Game.InvokeObjectEventTileCreate(feedTileData);
                // Sleeps 0 to 4999 ms (upper bound exclusive) before the handler returns.
                System.Threading.Thread.Sleep(random.Next(0, 5000));
            };
            tm.Start();
        }

        /// <summary>
        /// Does nothing when no thread is running; StartEngine calls it first to discard a previous
        /// thread.
        /// </summary>
        public void StopEngine()
        {
            if (tm != null)
            {
                tm.Stop();
                tm = null;
            }
        }

        public EngineStartEnum StartingCondition
        {
            get { return EngineStartEnum.OnRapidIntroComplete; }
        }
    }
}
