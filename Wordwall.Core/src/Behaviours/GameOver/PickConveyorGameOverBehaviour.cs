/*
 * Ends a single-player conveyor game on timeout; success, failure and theme completion throw
 * NotSupportedException. A timeout immediately puts the game into the game-over state and hides
 * all tiles. It then reveals placed tiles one at a time on a timer, in ViewModel order, adding
 * their points to one score. Each tile's points and tag-stripped text go to the log interface
 * given to the constructor. After the last reveal, a menu offers restart or exit with the final
 * score.
 */
using System;
using System.Collections.Generic;
using MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.Threading;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.Behaviours.GameOver
{
    class PickConveyorGameOverBehaviour : SilentBehaviour, IGameOverBehaviour
    {
        /// <summary>
        /// This interface receives one submission for each revealed tile.
        /// </summary>
        private IConveyorSubmitInterface logData;
        private int score;

        public PickConveyorGameOverBehaviour(IConveyorSubmitInterface logData)
        {
            this.logData = logData;
        }

        public void OnGameSuccess()
        {
            throw new NotSupportedException();
        }

        public void OnGameFail()
        {
            throw new System.NotSupportedException();
        }

        public void OnGameTimeout()
        {
            Game.IsToolRunning = true;
            Game.ZoomOut();

            Game.Progress = ProgressEnum.GameOver;
            Game.InvokeGameEventDisplayProgress(Resources.GameMenuGameOver, DisplayProgressEnum.HighPriorityTemporary);

            List<ConveyorTileData> tilesToReveal = new List<ConveyorTileData>();
            // Positions count placed tiles in ViewModel order (0, 1, 2), which matches their order
            // in the reveal list, so no sort is needed; unplaced tiles get int.MaxValue and are
            // never revealed.
            int index = 0;
            foreach (ConveyorTileData tile in Game.ViewModel.Tiles)
            {
                if (tile.Place == null)
                {
                    tile.Position = int.MaxValue;
                }
                else
                {
                    tilesToReveal.Add(tile);
                    tile.Position = index++;
                }
            }

            Game.InvokePanelEventSwitch(1);

            // Every tile is covered with the hidden glyph and a question mark before marking
            // begins.
            foreach (ConveyorTileData tile in Game.ViewModel.Tiles)
            {
                tile.PrimaryGlyph = ObjectDatas.Tile.GlyphEnum.Hidden;
                tile.PrimaryBottomText = "?";
                Game.InvokeObjectEventUpdate(tile);
            }

            score = 0;
            // The ThreadManager is given the tile count plus one; the extra run, whose index
            // equals the count, does nothing.
            ThreadManager markingThread = new ThreadManager(2000, tilesToReveal.Count + 1);
            markingThread.Execute +=
                delegate(object s, ThreadEventArgs e)
                    {
                        if (e.Index == tilesToReveal.Count)
                        {
                            return;
                        }

                        ConveyorTileData tile = tilesToReveal[e.Index];
                        // Above one shows the number and one shows no text. Zero shows the
                        // incorrect glyph with a buzz and a fail sound, and adds nothing to the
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
                            score += tile.Points;
                            Game.InvokeObjectEventSound(SoundEnum.ChipMajor, tile);
                        }
                        Game.InvokeObjectEventUpdate(tile);
                        Game.InvokeGameEventDisplayProgress(string.Format(Resources.GameMenuSoloScore, score), DisplayProgressEnum.HighPriorityPermanent);
                        // Zero-point tiles are submitted too, after the display update.
                        logData.SubmitVirtualPlayerScore(tile.Points, tile.PrimaryText.StripTags());
                    };
            markingThread.Completed +=
                delegate
                    {
                        OnMarkingComplete();
                    };
            markingThread.Start();
        }

        /// <summary>
        /// Runs once marking completes and shows the final score in the menu title.
        /// </summary>
        private void OnMarkingComplete()
        {
            Game.Progress = ProgressEnum.PostGameOver;

            List<IMenuCommand> commands = new List<IMenuCommand>();
            commands.Add(new MenuCommand(Resources.GameMenuRestart, OnRestart, true));
            commands.Add(new MenuCommand(Resources.GameMenuExit, OnExit, true));
            Game.InvokeGameEventShowMenu(MenuStyleEnum.MinimalCentral, string.Format(Resources.GameMenuSoloScore, score), commands);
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
