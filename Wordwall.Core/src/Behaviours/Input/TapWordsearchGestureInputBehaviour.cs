/*
 * Flips word-search tiles on tap. Tapping a letter that belongs to a word collects the word's
 * other letters and finds how far away the farthest one lies. If the tapped tile shows its front,
 * the word is revealed ring by ring through a ThreadManager; otherwise the subclass's HideTheWord
 * takes over. Tapping a letter outside any word flips it briefly and then turns it back. The
 * protected fields carry this state between the tap and the subclass callbacks, and
 * IsFlickTilesLocked blocks new taps while a flip sequence runs.
 */
using System;
using System.Collections.Generic;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.Threading;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Input
{
    /// <summary>
    /// Tapping wordsearch tiles will flip them over to their reverse side
    /// </summary>
    internal abstract class TapWordsearchGestureInputBehaviour : SilentBehaviour, IGestureInputBehaviour
    {
        /// <summary>
        /// The tile most recently tapped, which the subclass callbacks also use.
        /// </summary>
        protected WordsearchTileData FlickTile;

        /// <summary>
        /// The other letters with the same word index as FlickTile, excluding FlickTile itself.
        /// </summary>
        protected List<TileData> FlickTiles;

        /// <summary>
        /// The largest grid distance from FlickTile to any tile in FlickTiles, or zero when the
        /// list is empty.
        /// </summary>
        protected int FlickDistance;
        protected bool IsFlickTilesLocked;

        protected abstract void OnRevealCompleted(object sender, EventArgs e);
        protected abstract void HideTheWord();

        public InputModeEnum Mode
        {
            get { return InputModeEnum.Undefined; }
        }

        public void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            if (gesture.Type == GestureEnum.Tap && obj is TileData && !IsFlickTilesLocked)
            {
                // Any tapped tile is cast to WordsearchTileData, so other tile types throw
                // InvalidCastException.
                FlickTile = (WordsearchTileData)obj;
                if (FlickTile.IsPartOfWord)
                {
                    // The reference comparison leaves the tapped tile out, and every tile in the
                    // view model is cast during the search.
                    FlickTiles = Game.ViewModel.Tiles.FindAll(t => ((WordsearchTileData)t).WordIndex == FlickTile.WordIndex && FlickTile != t);

                    FlickDistance = 0;
                    foreach (WordsearchTileData tile in FlickTiles)
                    {
                        var distance = GetDistance(tile, FlickTile);
                        if (distance > FlickDistance)
                        {
                            FlickDistance = distance;
                        }
                    }

                    if (FlickTile.FaceShown == FaceEnum.Front)
                    {
                        RevealWord();
                    }
                    else
                    {
                        HideTheWord();
                    }

                    return;
                }

                ShowLetterNotPartOfWordThenHide();
            }
        }

        private void RevealWord()
        {
            Game.InvokeObjectEventSound(SoundEnum.ChipMinor);

            // The lock is taken before any flipping and is not released in this method.
            IsFlickTilesLocked = true;
            FlickTile.FaceShown = FaceEnum.Back;
            Game.InvokeObjectEventUpdate(FlickTile);

            // Each Execute call flips the tiles whose distance from FlickTile equals e2.Index + 1,
            // so the word turns outward from the tapped letter one ring at a time. FlickDistance,
            // the farthest ring, is passed as the second argument.
            var threadManager = new ThreadManager(150, FlickDistance)
            {
                Execute = (s2, e2) =>
                {
                    foreach (WordsearchTileData ousideTile in FlickTiles)
                    {
                        if (GetDistance(ousideTile, FlickTile) == e2.Index + 1)
                        {
                            ousideTile.FaceShown = FaceEnum.Back;
                            Game.InvokeObjectEventUpdate(ousideTile);
                        }
                    }
                }
            };
            threadManager.Completed += OnRevealCompleted;
            threadManager.Start();
        }

        private void ShowLetterNotPartOfWordThenHide()
        {
            // A letter that already shows its back is left alone, and nothing is locked.
            if (FlickTile.FaceShown == FaceEnum.Front)
            {
                Game.InvokeObjectEventSound(SoundEnum.ChipFail);

                FlickTile.FaceShown = FaceEnum.Back;
                Game.InvokeObjectEventUpdate(FlickTile);

                var threadManager = new ThreadManager(1000, 1)
                {
                    Execute = (s2, e2) =>
                    {
                        FlickTile.FaceShown = FaceEnum.Front;
                        FlickTile.IsHighlighted = false;
                        Game.InvokeObjectEventUpdate(FlickTile);

                        IsFlickTilesLocked = false;
                    }
                };
                // Set before Start so that the reset inside Execute, which releases the lock, is
                // not overwritten afterwards.
                IsFlickTilesLocked = true;
                threadManager.Start();
            }
        }

        public string Instruction
        {
            get { return Resources.ControlTapToReveal; }
        }

        protected int GetDistance(WordsearchTileData t1, WordsearchTileData t2)
        {
            // Uses the larger of the two axis gaps, so diagonal neighbours are one apart. Tiles at
            // (2,3) and (5,4) give max(3,1) = 3.
            return Math.Max(Math.Abs(t1.GridX - t2.GridX), Math.Abs(t1.GridY - t2.GridY));
        }
    }
}
