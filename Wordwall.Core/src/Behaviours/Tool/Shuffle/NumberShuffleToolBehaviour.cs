/*
 * Shuffles a numbered grid. Every non-eliminated tile's number is blanked, then a ThreadManager
 * repeatedly swaps random tiles and re-arranges them with animation. On completion each tile shows
 * its new 1-based position. IsToolRunning stays true while the worker runs, which keeps
 * reveal-answers menus disabled.
 */
using System;
using System.Linq;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Threading;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Core.Behaviours.Tool.Shuffle;

namespace MILATOR.Wordwall.Core.Behaviours.Tool.Shuffle
{
    class NumberShuffleToolBehaviour : StupidShuffleToolBehaviour
    {
        private ThreadManager tm; 
        public override void Run()
        {
            shuffleTiles = Game.ViewModel.Tiles.FindAll(t => !t.IsEliminated);
            foreach (var tile in shuffleTiles.Cast<GridTileData>())
            {
                tile.PrimaryText="";
                Game.InvokeObjectEventUpdate(tile);
            }

            if (shuffleTiles.Count < 2)
            {
                return;
            }

            // Five steps per tile, capped at 50; the first ThreadManager argument is 4000 divided
            // by that. So 3 tiles give (266, 15) under integer division, 4 tiles give (200, 20),
            // and 10 or more give (80, 50).
            int frequency = Math.Min(shuffleTiles.Count * 5, 50);
            Game.InvokeObjectEventSound(SoundEnum.GameShuffle);
            Game.IsToolRunning = true;
            
            // Start shuffle worker
            tm = new ThreadManager(4000 / frequency, frequency);
            tm.Execute = (s, e)=>
                {
                    bool result = RandomTileSwap();
                    // A failed swap stops the worker early and releases the running flag.
                    if (!result)
                    {
                        Game.IsToolRunning = false;
                        tm.Stop();
                        return;
                    }

                    Game.InvokePanelEventArrange(AnimationEnum.Animated);   
                };
            
            tm.Completed = (s, e) =>
                {
                    Game.IsToolRunning = false;
                    foreach (var tile in shuffleTiles.Cast<GridTileData>())
                    {
                        // Position is zero-based, so the first position shows "1".
                        tile.PrimaryText = (tile.Position + 1).ToString();
                        Game.InvokeObjectEventUpdate(tile);
                    }
                };
            tm.Start();
        }
    }
}
