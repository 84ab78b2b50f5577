/*
 * Reveals and hides crossword words when a tile is tapped. The tapped tile flips first. The other
 * tiles of its word(s) follow in timed waves, one grid step further out on each tick, so the word
 * opens outward from the tap. The reveal mode chosen at construction decides what happens next. At
 * the enum's default value, only the tapped tile flips. In RevealWordThenHideAgain, revealed words
 * turn back after a delay. In the remaining case, tapping a revealed tile hides its word in a
 * reverse wave. A lock flag stops new taps while a wave or delay is pending.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Input
{
    using System;
    using System.Collections.Generic;
    using ObjectDatas;
    using ObjectDatas.Tile;
    using ObjectDatas.Tile.Enumerations;
    using Wordwall.Core.Sound;
    using Wordwall.Core.Threading;
    using View;
    using Resources = Wordwall.Localization.Resources;

    internal class TapCrosswordGestureInputBehaviour : SilentBehaviour, IGestureInputBehaviour
    {
        #region Member Variables

        /// <summary>
        /// Fixed at construction. It selects both which tiles join a tap and how revealed tiles are
        /// hidden again.
        /// </summary>
        private CrosswordRevealEnum crosswordRevealMode;

        // Variable to track what was clicked
        private GestureInfo flickGesture;
        private CrosswordTileData flickTile;
        private List<TileData> flickTiles;
        private int flickDistance;
        /// <summary>
        /// Set before a wave starts. It is cleared in the wave's Completed handler or after the
        /// hide-again delay, and taps are ignored while it is set.
        /// </summary>
        private bool isFlickTilesLocked;

        #endregion

        #region Constructor

        public TapCrosswordGestureInputBehaviour(CrosswordRevealEnum crosswordRevealMode)
        {
            this.crosswordRevealMode = crosswordRevealMode;
        }

        #endregion

        #region IInputBehaviour Members

        public InputModeEnum Mode
        {
            get { return InputModeEnum.Undefined; }
        }

        #endregion

        #region IGestureInputBehaviour Members

        public void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            // The flick fields are overwritten on every accepted tap. The lock keeps them
            // unchanged while a wave that reads them is still running.
            if (gesture.Type == GestureEnum.Tap && obj is TileData && !isFlickTilesLocked)
            {
                Game.InvokeObjectEventSound(SoundEnum.ChipMinor, null);

                flickGesture = gesture;
                flickTile = (CrosswordTileData)obj;
                // At the default reveal mode no other tiles are grouped, so the distance stays 0
                // and only the tapped tile flips.
                if (crosswordRevealMode == default(CrosswordRevealEnum))
                {
                    flickTiles = new List<TileData>();
                }
                else
                {
                    // The tapped tile's current face decides the direction. If it shows its front,
                    // the word is being revealed; otherwise it is being hidden. IsGrouped then
                    // drops tiles already in the target state.
                    flickTiles = Game.ViewModel.Tiles.FindAll(t => IsGrouped(flickTile, (CrosswordTileData)t, flickTile.FaceShown == FaceEnum.Front) && flickTile != t);
                }

                // Calculate the maximum distance in tiles
                flickDistance = 0;
                // Example: the tapped tile is at (2,3) and grouped tiles are at (3,3) and (5,4).
                // Their distances are 1 and 3, so flickDistance is 3.
                foreach (CrosswordTileData tile in flickTiles)
                {
                    var distance = GetDistance(tile, flickTile);
                    if (distance > flickDistance)
                    {
                        flickDistance = distance;
                    }
                }

                if (flickTile.FaceShown == FaceEnum.Front)
                {
                    isFlickTilesLocked = true;
                    
                    flickTile.FaceShown = FaceEnum.Back;
                    Game.InvokeObjectEventUpdate(flickTile);

                    // The tapped tile was flipped just above. Wave ticks handle only the other
                    // tiles, each at its own distance.
                    var wave = new ThreadManager(150, flickDistance);
                    wave.Execute = (s2, e2) =>
                                        {
                                            foreach (CrosswordTileData tile in flickTiles)
                                            {
                                                // A tick with index 0 flips tiles one step away,
                                                // index 1 flips tiles two steps away, and so on
                                                // outward. Tiles at the same distance flip together.
                                                if (GetDistance(tile, flickTile) == e2.Index + 1)
                                                {
                                                    tile.FaceShown = FaceEnum.Back;
                                                    Game.InvokeObjectEventUpdate(tile);
                                                }
                                            }
                                        };
                    // The lock is released only when the wave finishes. In the hide-again mode it
                    // stays set through the extra delay and is cleared only after every revealed
                    // tile has turned back.
                    wave.Completed = (s2, e2) =>
                                         {
                                             if (crosswordRevealMode == CrosswordRevealEnum.RevealWordThenHideAgain)
                                             {
                                                 var waveBack = new ThreadManager(3000, 1);
                                                 waveBack.Execute = (s3, e3) =>
                                                                        {
                                                                            flickTile.FaceShown = FaceEnum.Front;
                                                                            Game.InvokeObjectEventUpdate(flickTile);
                                                                            foreach (CrosswordTileData tile in flickTiles)
                                                                            {
                                                                                tile.FaceShown = FaceEnum.Front;
                                                                                Game.InvokeObjectEventUpdate(tile);
                                                                            }
                                                                            isFlickTilesLocked = false;
                                                                        };
                                                 
                                                 waveBack.Start();
                                             }
                                             else
                                             {
                                                isFlickTilesLocked = false;
                                             }
                                         };
                    
                    wave.Start();
                }
                else
                {
                    if (crosswordRevealMode == CrosswordRevealEnum.RevealWordThenHideAgain)
                    {
                        // In the hide-again mode, tapping a revealed tile turns every revealed
                        // tile on the board back at once. It uses no wave and no lock, rather than
                        // hiding only the tapped word.
                        var revealedTiles = Game.ViewModel.Tiles.FindAll(t => t.FaceShown == FaceEnum.Back);
                        foreach (var revealedTile in revealedTiles)
                        {
                            revealedTile.FaceShown = FaceEnum.Front;
                            Game.InvokeObjectEventUpdate(revealedTile);
                        }
                    }
                    else
                    {
                        // In this mode the hide runs as a reverse wave from the tapped tile, with
                        // the same ring-by-ring timing as the reveal.
                        Game.InvokeObjectEventSound(SoundEnum.GameRestart, null);
                        isFlickTilesLocked = true;

                        flickTile.FaceShown = FaceEnum.Front;
                        Game.InvokeObjectEventUpdate(flickTile);

                        var wave = new ThreadManager(150, flickDistance);
                        wave.Execute = (s2, e2) =>
                                           {
                                               foreach (CrosswordTileData tile in flickTiles)
                                               {
                                                   if (GetDistance(tile, flickTile) == e2.Index + 1)
                                                   {
                                                       tile.FaceShown = FaceEnum.Front;
                                                       Game.InvokeObjectEventUpdate(tile);
                                                   }
                                               }
                                           };
                        // Unlocking on completion lets the next tap start its own wave only after
                        // this one has reached its furthest tile.
                        wave.Completed = (s2, e2) => isFlickTilesLocked = false;

                        wave.Start();
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Decides whether tile2 belongs to the same word(s) as tile1, for a reveal (IsRevealing
        /// true) or a hide. Tiles already in the target face state are rejected first. Word
        /// membership is matched through the two word numbers on each tile. When hiding, a crossed
        /// tile is also kept shown if another word through it still depends on it.
        /// </summary>
        private bool IsGrouped(CrosswordTileData tile1, CrosswordTileData tile2, bool IsRevealing)
        {
            // If the second tile is showing back face and we're revealing kill it straight away
            if (IsRevealing && tile2.FaceShown == FaceEnum.Back)
            {
                return false;
            }

            // if the second tile is showing front face and we're hiding then kill it straight away
            if (!IsRevealing && tile2.FaceShown == FaceEnum.Front)
            {
                return false;
            }

            bool isGrouped;

            // A crossed tile1 lies on two words, so either of its numbers may match either of
            // tile2's. Otherwise only tile1's FirstNumber is used.
            if (tile1.IsCrossed)
            {
                isGrouped =
                    tile2.SecondNumber == tile1.FirstNumber ||
                    tile2.FirstNumber == tile1.FirstNumber ||
                    tile2.SecondNumber == tile1.SecondNumber ||
                    tile2.FirstNumber == tile1.SecondNumber;
            }
            else
            {
                isGrouped =
                    tile2.SecondNumber == tile1.FirstNumber ||
                    tile2.FirstNumber == tile1.FirstNumber;
            }

            // If we're closing tiles there are some more conditions - 
            if (!IsRevealing)
            {
                // If the tiles are grouped but the secondTile is a crossed tile, and some other tiles in the other direction are still revealed, 
                // then don't hide - someone else is relying on Word2
                if (isGrouped && tile2.IsCrossed)
                {
                    // Work out what the target tile number is
                    int tileTarget = (tile2.FirstNumber == tile1.FirstNumber || tile2.FirstNumber == tile1.SecondNumber) ? tile2.SecondNumber : tile2.FirstNumber;

                    // Scan all other tiles that are still showing
                    foreach (CrosswordTileData testTile in Game.ViewModel.Tiles)
                    {
                        // The target is tile2's other word. Example: tile2 has numbers 3 and 7 and
                        // tile1's word is 3, so the target is 7. An uncrossed tile of word 7 still
                        // showing its back keeps tile2 revealed.
                        if (testTile != tile2)
                        {
                            if (!testTile.IsCrossed)
                            {
                                if (testTile.FirstNumber == tileTarget && testTile.FaceShown == FaceEnum.Back)
                                {
                                    // in fact, we're not grouped - we're needed!
                                    isGrouped = false;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return isGrouped;
        }

        // Return the distance between two tiles in grid steps
        private int GetDistance(CrosswordTileData t1, CrosswordTileData t2)
        {
            // This is the larger of the column and row gaps, so a diagonal step counts as one.
            // From (2,3) to (5,4) the distance is max(3,1) = 3.
            return Math.Max(Math.Abs(t1.GridX - t2.GridX), Math.Abs(t1.GridY - t2.GridY));
        }

        #region IInputBehaviour Members

        public string Instruction
        {
            get { return Resources.ControlTapToReveal; }
        }

        #endregion
    }
}
