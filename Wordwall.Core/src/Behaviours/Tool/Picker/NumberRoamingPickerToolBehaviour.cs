/*
 * Runs a roaming pick that ends by tapping the chosen tile. It starts on a random candidate tile,
 * then makes seven timed hops to randomly chosen adjacent tiles, zooming, highlighting and playing
 * a sound at each hop. When the hops finish, a reveal follow-up obscures every other tile,
 * releases the tool, sends a Tap gesture to the picked tile and then unobscures everything. With
 * reveal turned off, it instead blinks the tile's highlight and releases the tool on the last
 * blink. All of this state lives in fields inherited from the picker base class.
 */
using MILATOR.Wordwall.Core.ObjectDatas.Object.Interfaces;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.Threading;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Tool.Picker
{
    internal class NumberRoamingPickerToolBehaviour : RoamingPickerToolBehaviour
    {
        /// <summary>
        /// Fixes the picker to non-eliminated tiles and adjacent hops. isRevealAllowed keeps the
        /// base default of true, so the reveal branch is the one normally taken.
        /// </summary>
        public NumberRoamingPickerToolBehaviour()
            : base(tileMode: PickerTileModeEnum.Normal, nearestMethod: PickerNearestMethodEnum.Adjacent)
        {
        }

        public override void Run()
        {
            UpdateTileList();
            // The menu check can be out of date by the time Run is called, so the tile count is
            // checked again here. At least two tiles are needed before a hop has anywhere to go.
            if (tiles == null || tiles.Count < 2)
                return;
            
            Game.IsToolRunning = true;
            // The 2.5 margin applies only to Separated. The constructor picks Adjacent, so this is
            // null unless nearestMethod is changed later.
            var zoomMargin = nearestMethod == PickerNearestMethodEnum.Separated
                ? (double?)2.5
                : null;
            // The picker uses 1500 and 7 here, against 1000 and 7 in the plain roaming picker. So
            // the hops are slower but there are just as many.
            var tm = new ThreadManager(1500, 7);
            pickedTile = tiles[random.Next(tiles.Count)];
            pickedTile.IsHighlighted = true;
            Game.InvokeObjectEventUpdate(pickedTile);
            Game.InvokeObjectEventZoom(new[] { pickedTile }, zoomMargin);
            Game.InvokeObjectEventSound(SoundEnum.GameRoam);

            tm.Execute += (sender, e) =>
            {
                // Each hop picks from the neighbours of the current tile. The path therefore
                // wanders across the board rather than jumping anywhere.
                var t = Game.FindAdjacentTiles(pickedTile, nearestMethod);
                pickedTile = t[random.Next(t.Count)];
                Game.InvokeObjectEventZoom(new[] { pickedTile }, zoomMargin);
                pickedTile.IsHighlighted = true;
                Game.InvokeObjectEventUpdate(pickedTile);
                Game.InvokeObjectEventSound(SoundEnum.GameRoam);
            };
            tm.Completed += (sender, e) =>
            {
                // The reveal sequence has three ticks, chosen by Index. Tick 0 obscures all tiles
                // except the pick. Tick 1 releases the tool and taps the tile. Tick 2 unobscures
                // everything.
                if(isRevealAllowed)
                {
                    new ThreadManager(3000, 3)
                    {
                        Execute = (s2, e2) =>
                        {
                            if (e2.Index == 0)
                            {
                                Game.ObscureAllExcept(pickedTile);
                            }
                            else if (e2.Index == 1)
                            {
                                // IsToolRunning is cleared before the tap is sent, so the tile's
                                // tap is handled with no tool marked as running.
                                Game.IsToolRunning = false;
                                Game.OnObjectCommandGestureInput(pickedTile, new GestureInfo(GestureEnum.Tap));
                            }
                            else
                            {
                                Game.UnobscureAll();
                            }
                        }
                    }.Start();
                }
                else
                {
                    var tm2 = new ThreadManager(500, 5)
                    {
                        Execute = (s2, e2) =>
                        {
                            // On the first blink tick the zoom is reset to its default.
                            if (e2.Index == 0)
                                Game.InvokeObjectEventZoom();
                            // Odd indices highlight the tile and even ones clear it. Over indices
                            // 0 to 4 it goes off, on, off, on, off, so the tile ends
                            // unhighlighted, and the tool is released on index 4.
                            pickedTile.IsHighlighted = e2.Index % 2 == 1;
                            Game.InvokeObjectEventUpdate(pickedTile);
                            if (e2.Index == 4)
                                Game.IsToolRunning = false;
                        }
                    };
                    tm2.Start();
                }
            };
            tm.Start();
        }
    }
}
