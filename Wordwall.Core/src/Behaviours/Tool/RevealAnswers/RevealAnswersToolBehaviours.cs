/*
 * Four reveal-answers tools: each Run shows the answers its game type needs, and
 * IsRevealAnswersAllowed decides when the tool may be used. The markable and conveyor tools step
 * through tiles on a ThreadManager worker with pauses, and they keep Game.IsToolRunning true until
 * they finish. The other two update every tile at once. Each tool casts all tiles to the one type
 * it handles, so any other tile type throws.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.Threading;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Toolbox.Threading;

namespace MILATOR.Wordwall.Core.Behaviours.Tool.RevealAnswers
{
    /// <summary>
    /// Reveals unmarked tiles one at a time in MarkingOrder, with a right or wrong sound for each,
    /// then ends either with success or with a pause and a full reveal.
    /// </summary>
    internal class MarkableStepwiseRevealAnswersToolBehaviour : RevealAnswersToolBehaviour
    {
        private readonly double? zoomMargin;
        /// <summary>
        /// When set, each tile is zoomed to with zoomMargin before it is revealed.
        /// </summary>
        private readonly bool zoomToEachAnswer;

        public MarkableStepwiseRevealAnswersToolBehaviour(bool zoomToEachAnswer, double? zoomMargin = null)
        {
            this.zoomToEachAnswer = zoomToEachAnswer;
            this.zoomMargin = zoomMargin;
        }

        public override void Run()
        {
            Game.ZoomOut();

            var tilesToBeMarked = new List<IMarkableTileData>();
            foreach (IMarkableTileData tileData in Game.ViewModel.Tiles)
            {
                if (!tileData.IsMarked)
                {
                    tilesToBeMarked.Add(tileData);
                }
            }

            // Sorts by ascending MarkingOrder, so orders 3, 1, 2 are revealed as 1, 2, 3.
            tilesToBeMarked.Sort((t1, t2) => t1.MarkingOrder.CompareTo(t2.MarkingOrder));

            // With nothing left to mark, everything is revealed at once, without a worker and
            // without setting the running flag.
            if (tilesToBeMarked.Count == 0)
            {
                RevealAll(); return;
            }

            Game.IsToolRunning = true;
            // There is one step per tile plus a final wrap-up step whose index equals Count; 3
            // tiles give indices 0 to 3.
            new ThreadManager(1000, tilesToBeMarked.Count + 1) { Execute = (s, e) =>
            {
                if (e.Index < tilesToBeMarked.Count)
                {
                    var tileData = tilesToBeMarked[e.Index];

                    if (zoomToEachAnswer)
                    {
                        // Blocks this step until the zoom animation calls back, so the reveal
                        // happens with the tile in view.
                        var waitHandle = new EventWaitHandle(false, EventResetMode.ManualReset);
                        waitHandle.Reset();

                        Game.InvokeObjectEventZoom((ObjectData)tileData, zoomMargin, AnimationEnum.Animated, () => waitHandle.Set());
                        waitHandle.WaitOne();
                    }

                    tileData.Reveal();
                    Game.InvokePanelEventArrange(AnimationEnum.Animated);

                    Game.InvokeObjectEventUpdate((ObjectData)tileData);
                    Game.InvokeObjectEventSound(tileData.IsCorrect ? SoundEnum.ChipMajor : SoundEnum.ChipFail, tileData);
                }
                else // e.Index == tilesToBeMarked.Count
                {
                    Game.InvokeObjectEventZoom((ObjectData)null, null); // Zoom Out

                    // If all tiles are correct, only the success sound plays; otherwise the fail
                    // sound plays, and after four seconds RevealAll shows every answer.
                    if (Game.AreAllMarkableTilesCorrect)
                        Game.InvokeObjectEventSound(SoundEnum.GameSuccessful, null);
                    else
                    {
                        Game.InvokeObjectEventSound(SoundEnum.GameUnsuccessful, null);
                        Thread.Sleep(4000);
                        RevealAll();
                    }

                    // Cleared only in the last step, so the flag covers every tile.
                    Game.IsToolRunning = false;
                }
            } }.Start();
        }

        /// <summary>
        /// Reveals every tile at once, refreshes all objects, rearranges the panel and plays the
        /// reveal sound.
        /// </summary>
        private void RevealAll()
        {
            Game.ZoomOut();

            foreach (var tileData in Game.ViewModel.Tiles.Cast<IMarkableTileData>())
                tileData.Reveal();

            Game.InvokeObjectEventUpdateAll();
            Game.InvokePanelEventArrange(AnimationEnum.Animated);
            Game.InvokeObjectEventSound(SoundEnum.GameReveal, null);
        }

        protected override bool IsRevealAnswersAllowed()
        {
            return Game.ViewModel.Tiles.Cast<IMarkableTileData>().Any(tile => tile.IsRevealAvailable);
        }
    }

    /// <summary>
    /// Tool behaviour for conveyor : show the points of each placed tile, one at a time, with zooming on.
    /// </summary>
    internal class ConveyorRevealAnswersToolBehaviour : RevealAnswersToolBehaviour
    {
        /// <summary>
        /// Visits only tiles that have a Place. Each one is zoomed to, and after one second it
        /// shows its Points as bottom text, with ChipMajor above zero and ChipFail otherwise.
        /// </summary>
        public override void Run()
        {
            Game.IsToolRunning = true;
            var tm = new ThreadManager(0, 1);
            tm.Execute += (s, e) =>
            {
                foreach (var tile in Game.ViewModel.Tiles.Cast<ConveyorTileData>())
                {
                    if (tile.Place != null)
                    {
                        Game.ZoomToObject(tile);
                        Thread.Sleep(1000);
                        tile.PrimaryBottomText = tile.Points.ToString();
                        Game.InvokeObjectEventSound(tile.Points > 0 ? SoundEnum.ChipMajor : SoundEnum.ChipFail, tile);
                        Game.InvokeObjectEventUpdate(tile);
                    }
                }

                // A last one-second pause comes before zooming out and clearing the running flag.
                Thread.Sleep(1000);
                Game.ZoomOut();
                Game.IsToolRunning = false;
            };
            tm.Start();
        }

        protected override bool IsRevealAnswersAllowed()
        {
            // Relies on the order of ProgressEnum: the tool is allowed only in stages after Play.
            return Game.Progress > ProgressEnum.Play;
        }
    }

    /// <summary>
    /// Tool behaviour for all games with tiles that are able to show their text on the back.
    /// </summary>
    internal class RevealableRevealAnswersToolBehaviour : RevealAnswersToolBehaviour
    {
        public override void Run()
        {
            Game.InvokeObjectEventSound(SoundEnum.GameReveal, null);
            Game.InvokeObjectEventZoom((ObjectData)null, null); // Zoom Out

            // Every tile is revealed and refreshed first, then the panel is arranged once for all
            // of them.
            foreach (var tileData in Game.ViewModel.Tiles.Cast<IRevealableTileData>())
            {
                tileData.Reveal();
                Game.InvokeObjectEventUpdate((ObjectData)tileData);
            }

            Game.InvokePanelEventArrange(AnimationEnum.Animated);
        }

        protected override bool IsRevealAnswersAllowed()
        {
            // Allowed while any tile reports that a reveal is available.
            return Game.ViewModel.Tiles.Cast<IRevealableTileData>().Any(tile => tile.IsRevealAvailable);
        }
    }

    /// <summary>
    /// Flips the tiles that form the hidden words to their back face; only MoveOffToTheSide also
    /// removes them and rearranges the panel.
    /// </summary>
    internal class WordsearchRevealAnswersToolBehaviour : RevealAnswersToolBehaviour
    {
        private readonly WordsearchRevealEnum revealMode;

        public WordsearchRevealAnswersToolBehaviour(WordsearchRevealEnum revealMode)
        {
            this.revealMode = revealMode;
        }

        public override void Run()
        {
            var isReveal = revealMode == WordsearchRevealEnum.MoveOffToTheSide;
            Game.InvokeObjectEventSound(SoundEnum.GameReveal, null);

            // Flip all tiles that are part of the word, and mark them removed when they move off to the side
            foreach (var tileData in Game.ViewModel.Tiles.Cast<WordsearchTileData>())
            {
                if (tileData.IsPartOfWord)
                {
                    tileData.IsRemoved = isReveal;
                    tileData.FaceShown = FaceEnum.Back;
                    Game.InvokeObjectEventUpdate(tileData);
                }
            }

            if (isReveal)
                Game.InvokePanelEventArrange(AnimationEnum.Animated);
        }

        protected override bool IsRevealAnswersAllowed()
        {
            // Each tile must also implement IRevealableTileData for this check.
            return Game.ViewModel.Tiles.Cast<IRevealableTileData>().Any(t => t.IsRevealAvailable);
        }
    }
}
