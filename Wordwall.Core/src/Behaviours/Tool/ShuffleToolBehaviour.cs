/*
 * Shuffles the tiles that are not eliminated by making a series of random swaps spaced over about
 * 4000. Each swap is followed by an animated re-arrange. While the series runs, every tile is
 * marked as being dragged, and it is released in Completed. The subclass decides how a swap is
 * chosen. StupidShuffleToolBehaviour picks random distinct pairs and also offers a static helper
 * that shuffles any list.
 */
using System;
using System.Collections.Generic;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.Threading;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Tool
{
    internal abstract class ShuffleToolBehaviour : ToolBehaviour
    {
        protected static Random random = new Random();
        protected List<TileData> shuffleTiles;
        /// <summary>
        /// The Execute lambda reads the timer through this field so that it can stop the series
        /// early.
        /// </summary>
        private ThreadManager tm;

        public override MenuCommand MenuCommand => new MenuCommand(this, Localization.Resources.GameMenuShuffle, 
            AlwaysVisible, IsMenuEnabled, 5);

        public override void Run()
        {
            shuffleTiles = Game.ViewModel.Tiles.FindAll(t => !t.IsEliminated);
            // A swap needs two distinct tiles, so fewer than two candidates means nothing is done.
            if (shuffleTiles.Count < 2)
                return;

            // The count is five swaps per candidate, capped at 50. For example, 4 tiles give 20
            // swaps 200 apart, and 12 tiles give 60, which is capped to 50 swaps 80 apart.
            var noOfShuffles = Math.Min(shuffleTiles.Count * 5, 50);
            Game.InvokeObjectEventSound(SoundEnum.GameShuffle);
            // The drag start is sent for every tile, eliminated ones included, to match the drag
            // stop that Completed sends for every tile.
            foreach (var tile in Game.ViewModel.Tiles)
            {
                Game.InvokeObjectEventTileDragStarting(tile);
            }
            Game.IsToolRunning = true;
            tm = new ThreadManager(4000 / noOfShuffles, noOfShuffles);
            tm.Execute = (s, e) =>
            {
                bool success = RandomTileSwap();
                if(!success)
                {
                    // A failed swap stops the series; Completed still runs and releases the tiles.
                    Game.IsToolRunning = false;
                    tm.Stop();
                    return;
                }
                Game.InvokePanelEventArrange(AnimationEnum.Animated);
            };
            tm.Completed = (s, e) =>
            {
                foreach (var tile in Game.ViewModel.Tiles)
                {
                    Game.InvokeObjectEventTileDragStopped(tile);
                }
                Game.IsToolRunning = false;
            };
            tm.Start();
        }

        protected abstract bool RandomTileSwap();

        /// <summary>
        /// Returns true only when no tool is running, the game is in Play, and at least two tiles
        /// remain.
        /// </summary>
        private bool IsMenuEnabled()
        {
            return !Game.IsToolRunning
                && Game.Progress == ProgressEnum.Play
                && IsShuffleAllowed();
        }

        private bool IsShuffleAllowed()
        {
            var count = 0;
            foreach (var t in Game.ViewModel.Tiles)
            {
                if (!t.IsEliminated)
                    count++;

                if (count == 2)
                    return true;
            }
            return false;
        }
    }

    internal class StupidShuffleToolBehaviour : ShuffleToolBehaviour
    {
        /// <summary>
        /// Picks two random indices. If they collide, it moves the second one forward by an offset
        /// smaller than the count, so the two can never land on the same index.
        /// </summary>
        protected override bool RandomTileSwap()
        {
            // try 50 times in case there is nothing to swap for whatever reason
            for(int i = 0; i < 50; i++)
            {
                int index1 = random.Next(0, shuffleTiles.Count) % shuffleTiles.Count;
                int index2 = random.Next(0, shuffleTiles.Count) % shuffleTiles.Count;
                if (index1 == index2)
                    index2 = (index1 + random.Next(1, shuffleTiles.Count - 1)) % shuffleTiles.Count;

                var t1 = shuffleTiles[index1];
                var t2 = shuffleTiles[index2];
                if (t1 != t2)
                {
                    t1.Swap(t2);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Performs one swap per element on a list the caller supplies, without any timer or
        /// events. An empty list is left unchanged.
        /// </summary>
        public static void RandomTileSwap(List<TileData> tiles)
        {
            var tb = new StupidShuffleToolBehaviour();
            tb.shuffleTiles = tiles;
            for(int i = 0; i < tiles.Count; i++)
                tb.RandomTileSwap();
        }
    }
}
