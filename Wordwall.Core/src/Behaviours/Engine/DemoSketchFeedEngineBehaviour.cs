/*
 * Demo engine that drops picture cards onto the feed. Each thread run builds a feed item, gives it
 * the next player from a shuffled snapshot of the register, and animates that player's chip. It
 * then adds a tile with a numbered sketch image. The player list is taken once, on the first run,
 * after waiting up to five 500 ms sleeps for anyone to join. After that each player is used at
 * most once, and later cards get none.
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
    /// <summary>
    /// This engine creates new cards on the feed in demo mode
    /// </summary>
    internal class DemoSketchFeedEngineBehaviour : SilentBehaviour, IEngineBehaviour
    {
        private ThreadManager tm;
        /// <summary>
        /// Filled once and kept across restarts, so a second StartEngine continues from the players
        /// left.
        /// </summary>
        private List<Player> players;
        readonly Random random = new Random();

        public void StartEngine()
        {
            StopEngine();

            // The value passed is capped at 12 and at the number of places; e.Index is used below
            // both as the card's place and as its image number.
            tm = new ThreadManager(1000, Math.Min(Game.ViewModel.Places.Count, 12), Toolbox.Threading.ThreadProtectionEnum.Game);
            tm.Execute += (s, e) =>
            {
                var feedItem = new FeedItem();
                if (players == null)
                {
                    {

                        for (int i = 0; i < 5; i++) //Wait for at least some players
                        {

                            int count;
                            // The register is locked for each count read, and again while the
                            // players are copied below.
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
                    // Takes from the end so removal does not shift the list, and each player lands
                    // on one card at most.
                    int index = players.Count - 1;
                    Player player2 = players[index];
                    players.RemoveAt(index);
                    feedItem.Player = player2;
                    Game.InvokeChipEventAnimate(player2, ChipAnimateEnum.BigReward);
                    Game.InvokeChipEventMoveRight(player2);
                }

                var feedTileData = new FeedTileData(feedItem, e.Index, e.Index); //This is a demo mode engine thus one is constructed.
                var urlResource =
                    $"pack://application:,,,/Wordwall.Core;component/Resources/demoSketch{e.Index + 1}.png";
                var feedImage = new FeedImage(urlResource, 300, 200);
                feedTileData.PrimaryImage = feedImage;
                Game.ViewModel.Tiles.Add(feedTileData);
                Game.InvokeObjectEventTileCreate(feedTileData);
                // Sleeps 0 to 4999 ms (upper bound exclusive) before the handler returns.
                System.Threading.Thread.Sleep(random.Next(0,5000));
            };
            tm.Start();
        }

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
