/*
 * Holds the state shared by the picker tools: the tile filter mode, the filtered and
 * position-sorted candidate list, the picked tile, whether a reveal step runs, and an optional
 * callback for after the final zoom. The menu is enabled only when no tool is running, the game is
 * in Play, and at least two tiles pass the current filter. RoamingPickerToolBehaviour rebuilds the
 * candidates and starts on a random one. It then makes seven timed hops to adjacent tiles with a
 * countdown display, and ends with a short zoom pulse on the pick before releasing the tool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.Threading;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Tool
{
    internal abstract class PickerToolBehaviour : ToolBehaviour
    {
        /// <summary>
        /// A single Random is shared by every picker instance, because the field is static.
        /// </summary>
        protected static Random random = new Random();
        protected PickerTileModeEnum tileMode;
        protected List<TileData> tiles;
        protected bool isRevealAllowed;
        /// <summary>
        /// pickedTile is overwritten at each step of a roam or spin. Follow-up ticks and callbacks
        /// read it, so it must hold the final pick by the time they run.
        /// </summary>
        protected TileData pickedTile;
        /// <summary>
        /// In the code shown, only NumberSpinnerPickerToolBehaviour sets this. Only
        /// SpinnerPickerToolBehaviour passes it on, to ZoomToObject, so for other pickers it stays
        /// null.
        /// </summary>
        protected Action onZoomCompleted;

        protected bool IsMenuEnabled()
        {
            return !Game.IsToolRunning
                && Game.Progress == ProgressEnum.Play
                && HasEnoughTiles();
        }

        /// <summary>
        /// Uses the same four filters as UpdateTileList, but stops counting once two tiles match.
        /// Change the two together. If they drift apart, the menu can be enabled while Run returns
        /// early, or disabled while a spin would work.
        /// </summary>
        protected bool HasEnoughTiles()
        {
            var count = 0;
            foreach (var t in Game.ViewModel.Tiles)
            {
                switch (tileMode)
                {
                    case PickerTileModeEnum.ExcludeBackFacing:
                        if (!t.IsEliminated && t.FaceShown == FaceEnum.Front)
                            count++;
                        break;

                    case PickerTileModeEnum.ExcludeFrontFacing:
                        if (!t.IsEliminated && t.FaceShown == FaceEnum.Back)
                            count++;
                        break;

                    case PickerTileModeEnum.ExcludeObscured:
                        if (!t.IsEliminated && !t.IsObscured)
                            count++;
                        break;

                    case PickerTileModeEnum.Normal:
                        if (!t.IsEliminated)
                            count++;
                        break;
                }
                // Two matches are enough to enable the menu, so the rest of the board is not
                // scanned.
                if (count == 2)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Rebuilds the candidate list on each run, so tiles that were eliminated, flipped or
        /// obscured since the last run are left out.
        /// </summary>
        protected virtual void UpdateTileList()
        {
            switch (tileMode)
            {
                case PickerTileModeEnum.ExcludeBackFacing:
                    tiles = Game.ViewModel.Tiles
                        .FindAll(t => !t.IsEliminated && t.FaceShown == FaceEnum.Front);
                    break;

                case PickerTileModeEnum.ExcludeFrontFacing:
                    tiles = Game.ViewModel.Tiles
                        .FindAll(t => !t.IsEliminated && t.FaceShown == FaceEnum.Back);
                    break;

                case PickerTileModeEnum.ExcludeObscured:
                    tiles = Game.ViewModel.Tiles
                        .FindAll(t => !t.IsEliminated && !t.IsObscured);
                    break;

                case PickerTileModeEnum.Normal:
                    tiles = Game.ViewModel.Tiles
                        .FindAll(t => !t.IsEliminated);
                    break;
            }
            // The list is sorted by position. The spinner steps through it by index, so the spin
            // follows this order across the board.
            Game.SortTilesByPosition(ref tiles);
        }
    }

    internal class RoamingPickerToolBehaviour : PickerToolBehaviour
    {
        protected PickerNearestMethodEnum nearestMethod;

        /// <summary>
        /// All three settings default to the loosest choice: non-eliminated tiles, adjacent hops
        /// and reveal allowed.
        /// </summary>
        public RoamingPickerToolBehaviour(
            PickerTileModeEnum tileMode = PickerTileModeEnum.Normal,
            PickerNearestMethodEnum nearestMethod = PickerNearestMethodEnum.Adjacent,
            bool isRevealAllowed = true)
        {
            this.tileMode = tileMode;
            this.nearestMethod = nearestMethod;
            this.isRevealAllowed = isRevealAllowed;
        }

        public override MILATOR.Wordwall.Core.Menu.MenuCommand MenuCommand => new MILATOR.Wordwall.Core.Menu.MenuCommand(
            this, Localization.Resources.GameMenuRoam, AlwaysVisible, IsMenuEnabled, 6
            );

        public override void Run()
        {
            UpdateTileList();
            if(tiles == null || tiles.Count < 2)
                return;

            Game.IsToolRunning = true;
            // Sets up seven hop ticks, 1000 apart, after the first random pick.
            var tm = new ThreadManager(1000, 7);
            pickedTile = tiles[random.Next(tiles.Count)];
            pickedTile.IsHighlighted = true;
            Game.InvokeObjectEventUpdate(pickedTile);
            Game.ZoomToObject(pickedTile);
            Game.InvokeObjectEventSound(SoundEnum.GameRoam);

            tm.Execute += (sender, e) =>
            {
                var t = Game.FindAdjacentTiles(pickedTile, nearestMethod);
                pickedTile = t[random.Next(t.Count)];
                Game.ZoomToObject(pickedTile);
                pickedTile.IsHighlighted = true;
                Game.InvokeObjectEventUpdate(pickedTile);
                Game.InvokeObjectEventSound(SoundEnum.GameRoam);
                // The countdown is 7 minus the tick index, so tick 0 shows 7 and each hop after it
                // shows one less.
                Game.InvokeGameEventDisplayProgress((7 - e.Index).ToString(), DisplayProgressEnum.LowPriority);
            };
            tm.Completed += (sender, e) =>
            {
                // A single tick runs the ending in sequence. It waits 1500 ms, clears the
                // countdown, zooms to the pick with a factor of 1.05, waits 500 ms, zooms to the
                // pick normally, and only then releases the tool.
                new ThreadManager(0, 1)
                {
                    Execute = (s2, e2) =>
                    {
                        System.Threading.Thread.Sleep(1500);
                        Game.InvokeGameEventDisplayProgress(string.Empty, DisplayProgressEnum.LowPriority);
                        Game.InvokeObjectEventZoom(pickedTile, 1.05);
                        System.Threading.Thread.Sleep(500);
                        Game.InvokeObjectEventZoom(pickedTile);
                        Game.IsToolRunning = false;
                    }
                }.Start();
            };
            tm.Start();
        }
    }
}
