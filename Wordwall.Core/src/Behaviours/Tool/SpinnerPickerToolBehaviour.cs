/*
 * Runs a spinner pick over the candidate tiles. It can first zoom out to the whole board, then
 * wait one tick and step a selection through the position-sorted list. There are between two and
 * three times as many steps as tiles, each faster when there are more tiles, and each plays a
 * sound. With reveal on, each step obscures every candidate except the current one. After a pause,
 * the end unobscures everything and releases the tool. With reveal off, each step highlights the
 * current tile, and the end blinks the final pick five times before releasing the tool. The
 * optional final zoom passes onZoomCompleted along as its callback.
 */
using System;
using System.Linq;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.Threading;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Tool
{
    internal class SpinnerPickerToolBehaviour : PickerToolBehaviour
    {
        
        private const int randomSpinSpeed = 750; // default spinning speed in ms

        /// <summary>
        /// These choose whether to zoom to all tiles before the spin and to the picked tile after
        /// it.
        /// </summary>
        private readonly SpinnerZoomEnum zoomAtStart;
        private readonly SpinnerZoomEnum zoomAtEnd;

        public SpinnerPickerToolBehaviour(
            PickerTileModeEnum tileMode = PickerTileModeEnum.Normal, 
            bool isRevealAllowed = true, 
            SpinnerZoomEnum zoomAtStart = SpinnerZoomEnum.ZoomToObjects, 
            SpinnerZoomEnum zoomAtEnd = SpinnerZoomEnum.ZoomToObjects)
        {
            this.tileMode = tileMode; 
            this.isRevealAllowed = isRevealAllowed;
            this.pickedTile = null;
            this.tiles = null;
            this.zoomAtStart = zoomAtStart;
            this.zoomAtEnd = zoomAtEnd;
        }

        public override MILATOR.Wordwall.Core.Menu.MenuCommand MenuCommand => new MILATOR.Wordwall.Core.Menu.MenuCommand(
            this, Localization.Resources.GameMenuSpin, AlwaysVisible, IsMenuEnabled, 7
            );

        public override void Run()
        {
            UpdateTileList();
            if (tiles == null || tiles.Count < 2)
                return;
            
            Game.IsToolRunning = true;
            if(zoomAtStart == SpinnerZoomEnum.ZoomToObjects)
            {
                // StartSpinner is passed as the zoom's completion callback, so the spin begins
                // only after the zoom to all tiles.
                Game.InvokeObjectEventZoom(Game.ViewModel.Tiles, null, AnimationEnum.Animated, StartSpinner);
            }
            else
            {
                StartSpinner();
            }
        }

        private void StartSpinner()
        {
            // obscure if required
            if (isRevealAllowed)
            {
                Game.ObscureAllTiles(tiles);
            }

            new ThreadManager(1000, 1)
            {
                Execute = (s3, e3) =>
                {
                    // Step time is divided by the number of candidates, using integer division.
                    // For example, 10 tiles give 75 per step, and more than 750 tiles give 0.
                    int speed = randomSpinSpeed / tiles.Count;
                    // The upper bound of Random.Next is exclusive, so 10 tiles give 20 to 29
                    // steps.
                    int loops = random.Next(tiles.Count * 2, tiles.Count * 3);
                    var tm2 = new ThreadManager(speed, loops);
                    tm2.Execute += (sender, e) =>
                    {
                        // Stopping sounds first keeps each tick sound from overlapping the one
                        // before it.
                        Game.InvokeObjectEventStopSounds();
                        Game.InvokeObjectEventSound(SoundEnum.GameSpinner);
                        // The index wraps around the list. With 10 tiles, step 23 lands on
                        // tiles[3], so the pick is whichever tile the last step reaches.
                        pickedTile = tiles[e.Index % tiles.Count];
                        if (isRevealAllowed)
                        {
                            Game.ObscureAllExcept(tiles, pickedTile);
                        }
                        else
                        {
                            pickedTile.IsHighlighted = true;
                            Game.InvokeObjectEventUpdate(pickedTile);
                        }
                    };
                    tm2.Completed += (sender, e) =>
                    {
                        if(zoomAtEnd == SpinnerZoomEnum.ZoomToObjects)
                        {
                            // onZoomCompleted is null here unless a subclass set it.
                            // NumberSpinnerPickerToolBehaviour sets it to release the tool and tap
                            // the pick.
                            Game.ZoomToObject(pickedTile, onZoomCompleted);
                        }
                        if (isRevealAllowed)
                        {
                            // The result stays revealed for one 2000 tick before all tiles are
                            // unobscured and the tool is released.
                            var tm4 = new ThreadManager(2000, 1)
                            {
                                Execute = (s2, e2) =>
                                {
                                    Game.UnobscureAll();
                                    Game.IsToolRunning = false;
                                }
                            };
                            tm4.Start();
                        }
                        else
                        {
                            var tm3 = new ThreadManager(500, 5)
                            {
                                Execute = (s2, e2) =>
                                {
                                    // Indices 0 to 4 give off, on, off, on, off, so the pick ends
                                    // unhighlighted. The tool is released only once all the blinks
                                    // are done.
                                    pickedTile.IsHighlighted = e2.Index % 2 == 1;
                                    Game.InvokeObjectEventUpdate(pickedTile);
                                }
                            };
                            tm3.Completed += (s2, e2) =>
                            {
                                Game.IsToolRunning = false;
                            };
                            tm3.Start();
                        }
                    };
                    tm2.Start();
                }
            }.Start();
        }
    }
}
