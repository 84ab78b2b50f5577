/*
 * Ends a two-sided conveyor game on timeout only; success, failure and theme completion throw
 * NotSupportedException. After a success sound and a delayed callback, it puts the game into the
 * game-over state and hides every tile. It then reveals placed tiles one at a time on a timer,
 * alternating left and right sides, and adds each tile's points to that side's running total. When
 * the reveal finishes, a menu shows the final versus score with restart and exit choices. The two
 * score fields are shared between the reveal callback and that menu.
 */
using System;
using System.Collections.Generic;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.Threading;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.GameOver
{
    class DuelConveyorGameOverBehaviour : SilentBehaviour, IGameOverBehaviour
    {
        /// <summary>
        /// These are the running totals for the left and right sides, reset at the start of each
        /// reveal.
        /// </summary>
        private int score1;
        private int score2;

        public void OnGameSuccess()
        {
            throw new NotSupportedException();
        }

        public void OnGameFail()
        {
            throw new NotSupportedException();
        }

        public void OnGameTimeout()
        {
            Game.InvokeObjectEventSound(SoundEnum.GameSuccessful);
            // The rest of the game-over work runs from this ThreadManager's Execute callback
            // rather than immediately.
            ThreadManager waiter = new ThreadManager(5000, 1);
            waiter.Execute += delegate
            {
                OnGameTimeoutPostDelay();
            };
            waiter.Start();
        }

        private void OnGameTimeoutPostDelay()
        {
            Game.IsToolRunning = true;
            Game.ZoomOut();

            Game.Progress = ProgressEnum.GameOver;
            Game.InvokeGameEventDisplayProgress(Resources.GameMenuGameOver, DisplayProgressEnum.HighPriorityTemporary);

            List<MILATOR.Wordwall.Core.ObjectDatas.Tile.ConveyorTileData> tilesToReveal = new List<MILATOR.Wordwall.Core.ObjectDatas.Tile.ConveyorTileData>();
            // Left tiles take even positions 0, 2, 4 and right tiles odd positions 1, 3, 5, so
            // sorting by position interleaves the sides. Example: left L1, L2 and right R1 get 0,
            // 2 and 1, and reveal as L1, R1, L2; the surplus tiles of the longer side come last.
            int index1 = 0, index2 = 1;
            foreach (ConveyorTileData tile in Game.ViewModel.Tiles)
            {
                if (tile.Place == null)
                {
                    // Unplaced tiles sort last and are left out of the reveal list, so they stay
                    // hidden.
                    tile.Position = int.MaxValue;
                }
                else
                {
                    tilesToReveal.Add(tile);
                    if (tile.Place.Side == ConveyorSideEnum.Left)
                    {
                        tile.Position = index1;
                        index1 = index1 + 2;
                    }
                    else
                    {
                        tile.Position = index2;
                        index2 = index2 + 2;
                    }
                }
            }
            tilesToReveal.Sort(delegate(ConveyorTileData t1, ConveyorTileData t2)
            {
                return t1.Position.CompareTo(t2.Position);
            });

            Game.InvokePanelEventSwitch(1);

            // Every tile, placed or not, is covered with the hidden glyph and a question mark
            // before any reveal starts.
            foreach (ConveyorTileData tile in Game.ViewModel.Tiles)
            {
                tile.PrimaryGlyph = ObjectDatas.Tile.GlyphEnum.Hidden;
                tile.PrimaryBottomText = "?";
                Game.InvokeObjectEventUpdate(tile);
            }

            score1 = 0;
            score2 = 0;
            // The ThreadManager is given one more than the tile count; the run whose index equals
            // the count reveals nothing and only precedes Completed.
            ThreadManager markingThread = new ThreadManager(2000, tilesToReveal.Count + 1);
            markingThread.Execute +=
                delegate(object s, ThreadEventArgs e)
                {
                    if (e.Index == tilesToReveal.Count)
                    {
                        return;
                    }

                    ConveyorTileData tile = tilesToReveal[e.Index];
                    // Points above one are shown as a number and exactly one shows no text. Zero
                    // gets the incorrect glyph, a buzz and a fail sound, and changes neither
                    // score.
                    if (tile.Points > 1)
                    {
                        tile.PrimaryBottomText = tile.Points.ToString();
                    }
                    else
                    {
                        tile.PrimaryBottomText = null;
                    }
                    tile.PrimaryGlyph = tile.Points == 0 ? GlyphEnum.Incorrect : GlyphEnum.Correct;
                    if (tile.Points == 0)
                    {
                        Game.InvokeObjectEventTileBuzz(tile);
                        Game.InvokeObjectEventSound(SoundEnum.ChipFail, tile);
                    }
                    else
                    {
                        // Place is non-null here because only placed tiles were added to the
                        // reveal list.
                        if (tile.Place.Side == ConveyorSideEnum.Left)
                        {
                            score1 += tile.Points;
                        }
                        else
                        {
                            score2 += tile.Points;
                        }
                        Game.InvokeObjectEventSound(SoundEnum.ChipMajor, tile);
                    }
                    Game.InvokeObjectEventUpdate(tile);
                    Game.InvokeGameEventDisplayProgress(String.Format("The score is {0}-{1}", score1, score2), DisplayProgressEnum.HighPriorityPermanent);
                };
            markingThread.Completed +=
                delegate
                {
                    OnMarkingComplete();
                };
            markingThread.Start();
        }

        /// <summary>
        /// This runs after the reveal; the menu title is built from the two final totals.
        /// </summary>
        private void OnMarkingComplete()
        {
            Game.Progress = ProgressEnum.PostGameOver;

            List<IMenuCommand> commands = new List<IMenuCommand>();
            commands.Add(new MenuCommand(Resources.GameMenuRestart, OnRestart, true));
            commands.Add(new MenuCommand(Resources.GameMenuExit, OnExit, true));
            Game.InvokeGameEventShowMenu(MenuStyleEnum.MinimalCentral, string.Format(Resources.GameMenuVersusScore, score1, score2), commands);
        }

        private void OnRestart()
        {
            Game.Restart();
        }

        private void OnExit()
        {
            Game.InvokeGameEventConfirmExit();
        }

        public void OnThemeEventGameOverComplete()
        {
            throw new System.NotSupportedException();
        }
    }
}
