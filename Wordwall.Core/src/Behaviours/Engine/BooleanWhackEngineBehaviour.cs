/*
 * Runs a whack-style round on a background tick. Each normal tick hides tiles that have been up
 * too long, then raises one random unwhacked tile into a free slot among ten positions, until
 * every tile marked correct has been whacked. A nested collection tracks which tiles are up and
 * counts down how long each stays and when it may come back. Whacked tiles are re-added so they
 * keep their slot. An incorrect answer from the tracker starts a pause that hides unanswered tiles
 * and obscures correct ones, then restores the board before play resumes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Boolean;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.Threading;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Engine
{
    internal class BooleanWhackEngineBehaviour : SilentBehaviour, IEngineBehaviour
    {
        /// <summary>
        /// Holds the tiles currently shown or cooling down, one entry per tile data; an entry
        /// leaves only when its reappear counter runs out.
        /// </summary>
        private class VisibleTileCollection<T> where T : TileData
        {
            private readonly List<AppearingTile> visibleTiles;
            private readonly int numberOfTicksUntilEliminated;
            private readonly int numberOfTicksUntilCanReappear;

            public VisibleTileCollection(int numberOfTicksUntilEliminated, int numberOfTicksUntilCanReappear)
            {
                visibleTiles = new List<AppearingTile>();
                this.numberOfTicksUntilEliminated = numberOfTicksUntilEliminated;
                this.numberOfTicksUntilCanReappear = numberOfTicksUntilCanReappear;
            }

            public void TickPassed()
            {
                foreach (var tile in visibleTiles)
                {
                    tile.TickPassed();
                }
                // Counters are decremented before removal, so with the constants 5 and 6 an entry
                // added on tick k reaches an eliminate count of 0 on tick k+5 and is dropped on
                // tick k+6, freeing its tile and position for that same tick's selection.
                visibleTiles.RemoveAll(t => t.TicksLeftUntilCanReappear <= 0);
            }

            public void AddVisibleTile(T tileData)
            {
                // Skips a tile already tracked (compared with ==), so re-adding a whacked tile on
                // every tick does not reset its counters.
                if (!visibleTiles.Any(t => t.TileData == tileData))
                {
                    visibleTiles.Add(new AppearingTile(tileData, numberOfTicksUntilEliminated, numberOfTicksUntilCanReappear));                    
                }
            }

            #region Cell calculation

            public IEnumerable<T> GetEliminatedTileDatas()
            {
                // Matches exactly 0, so a tile is reported on one tick only; on the next tick its
                // counter is negative.
                return visibleTiles.Where(t => t.TicksLeftUntilEliminate == 0).Select(t => (T)t.TileData);
            }

            /// <summary>
            /// Includes every tracked entry, shown or cooling down, so such a tile is blocked from
            /// reselection and its position stays taken until the entry is removed.
            /// </summary>
            public List<T> GetTilesThatCantBeShown()
            {
                return visibleTiles.Select(t => t.TileData).Cast<T>().ToList();
            }

            #endregion
        }

        private class AppearingTile
        {
            public TileData TileData { get; private set; }
            public int TicksLeftUntilCanReappear { get; private set; }
            public int TicksLeftUntilEliminate { get; private set; }

            public AppearingTile(TileData tileData, int numberOfTicksUntilEliminated, int numberOfTicksUntilCanReappear)
            {
                TileData= tileData;
                TicksLeftUntilEliminate = numberOfTicksUntilEliminated;
                TicksLeftUntilCanReappear =numberOfTicksUntilCanReappear;
            }

            public void TickPassed()
            {
                TicksLeftUntilEliminate--;
                TicksLeftUntilCanReappear--;
            }
        }

        private const int NumberOfTicksUntilEliminated = 5;
        private const int NumberOfTicksUntilCanReappear = 6;
        private const int NumberOfTicksToPauseAfterIncorrectAnswer = 6;
        private readonly ThreadManager threadManager;
        private readonly Random random;
        private List<BooleanWhackTileData> booleanTiles;
        private bool[] occupiedPositions;
        private readonly VisibleTileCollection<BooleanWhackTileData> tilesCurrentlyVisible;
        /// <summary>
        /// Null during normal play; set to 6 by an incorrect answer and counted down by Tick.
        /// Lifted comparisons with null are false, so neither pause branch runs while it is null.
        /// </summary>
        private int? pauseTicksRemaining;
        private readonly WhackGameTracker gameTracker;

        #region Construction

        public BooleanWhackEngineBehaviour(WhackGameTracker gameTracker)
        {
            threadManager = new ThreadManager(500, Int32.MaxValue, Toolbox.Threading.ThreadProtectionEnum.Page);
            threadManager.Execute += Tick;
            random = new Random();
            tilesCurrentlyVisible = new VisibleTileCollection<BooleanWhackTileData>(NumberOfTicksUntilEliminated, NumberOfTicksUntilCanReappear);
            this.gameTracker = gameTracker;
            // The handler only sets the counter; the pause itself is carried out by the following
            // ticks.
            this.gameTracker.IncorrectAnswer += OnIncorrectAnswer;

        }

        #endregion

        public void StartEngine()
        {
            booleanTiles = Game.ViewModel.Tiles.Cast<BooleanWhackTileData>().ToList();
            // Replaced by a ten-slot array on every normal tick before BringUpNextItem reads it.
            occupiedPositions = new bool[booleanTiles.Count];
            // Stopping first lets a repeated StartEngine call restart the ticking.
            threadManager.Stop();
            threadManager.Start();
        }

        void OnIncorrectAnswer(object sender, EventArgs e)
        {
            this.pauseTicksRemaining = NumberOfTicksToPauseAfterIncorrectAnswer;
        }

        private void Tick(object sender, ThreadEventArgs e)
        {
            // Outside play the thread keeps running but only hides visible unwhacked tiles, so
            // nothing new appears.
            if (Game.Progress != ProgressEnum.Play)
            {
                GetRidOfAllUnansweredTiles();
                return;
            }

            // Pause trace: the counter goes from 6 down to 0 over six ticks, the seventh tick
            // restores the board and sets it to null, and normal play resumes on the eighth.
            if (pauseTicksRemaining > 0)
            {
                this.pauseTicksRemaining--;
                ClearAnsweredTiles();
                return;
            }

            if (pauseTicksRemaining == 0)
            {
                BringBackAnsweredTiles();
                pauseTicksRemaining = null;
                return;
            }

            // True also when no tile is marked correct, including an empty list, so the game
            // succeeds on the first normal tick.
            if (IsGameOver())
            {
                threadManager.Stop();
                Game.OnGameSuccess();
                return;
            }

            // Order matters: counters advance first, whacked tiles are re-added, expired ones
            // hidden, occupancy rebuilt from the tracked tiles, and only then is a new tile raised
            // into a free slot.
            this.gameTracker.EnableGameplay();
            tilesCurrentlyVisible.TickPassed();
            MakeSureAnyAnsweredItemsAreVisible();
            GetRidOfVisibleItems();
            UpdateListOfOccupiedTiles();
            BringUpNextItem();
            Game.InvokePanelEventArrange(AnimationEnum.Instant);
        }

        private bool IsGameOver()
        {
            return !booleanTiles.Any(b => b.CorrectAnswer && !b.IsWhacked);
        }

        #region Show tiles

        /// <summary>
        /// Runs on every paused tick: visible unwhacked tiles are hidden, whacked correct ones
        /// obscured, and whacked incorrect ones left as they are.
        /// </summary>
        private void ClearAnsweredTiles()
        {
            foreach (var tile in booleanTiles)
            {
                if (!tile.IsVisible)
                {
                    continue;
                }

                if (tile.IsWhacked)
                {
                    if (tile.CorrectAnswer)
                    {
                        tile.IsObscured = true;
                        Game.InvokeObjectEventUpdate(tile);
                    }
                }
                else
                {
                    tile.MakeInvisible();
                    Game.InvokeObjectEventUpdate(tile);
                }
            }
        }

        /// <summary>
        /// Ends the pause: correct whacked tiles are unobscured and incorrect whacked ones hidden;
        /// unwhacked tiles were already hidden during the pause.
        /// </summary>
        private void BringBackAnsweredTiles()
        {
            foreach (var tile in booleanTiles)
            {
                if (!tile.IsVisible)
                {
                    continue;
                }

                if (tile.IsWhacked)
                {
                    if (tile.CorrectAnswer)
                    {
                        tile.IsObscured = false;
                    }
                    else
                    {
                        tile.MakeInvisible();
                    }

                    Game.InvokeObjectEventUpdate(tile);
                }
            }
        }

        private void GetRidOfAllUnansweredTiles()
        {
            foreach (var tile in booleanTiles.Where(t => t.IsVisible && !t.IsWhacked))
            {
                tile.MakeInvisible();
                Game.InvokeObjectEventUpdate(tile);
            }
        }

        /// <summary>
        /// Whacked tiles stay up even when their time runs out.
        /// </summary>
        private void GetRidOfVisibleItems()
        {
            foreach (var tile in tilesCurrentlyVisible.GetEliminatedTileDatas())
            {
                if (!tile.IsWhacked)
                {
                    tile.MakeInvisible();
                    Game.InvokeObjectEventUpdate(tile);
                }
            }
        }

        /// <summary>
        /// Entries expire after six ticks, so this re-adds any whacked tile that just dropped out,
        /// keeping its position marked occupied for the rest of the round.
        /// </summary>
        private void MakeSureAnyAnsweredItemsAreVisible()
        {
            foreach (var tile in booleanTiles)
            {
                if (tile.IsWhacked)
                {
                    tile.IsEliminated = false;
                    tilesCurrentlyVisible.AddVisibleTile(tile);
                }
            }
        }

        private void UpdateListOfOccupiedTiles()
        {
            var tilesThatCantBeShown = tilesCurrentlyVisible.GetTilesThatCantBeShown();
            // Tile positions must lie in 0 to 9 to index this array, matching the random.Next(10)
            // slots chosen in BringUpNextItem.
            occupiedPositions = new bool[10];
            foreach (var tile in tilesThatCantBeShown)
            {
                occupiedPositions[tile.Position] = true;
            }
        }

        private void BringUpNextItem()
        {
            var remainingTiles = booleanTiles.Where(t => !t.IsWhacked).ToList();
            var tilesThatCantBeShown = tilesCurrentlyVisible.GetTilesThatCantBeShown();
            // Leaves only unwhacked tiles that are neither shown nor cooling down.
            remainingTiles.RemoveAll(tilesThatCantBeShown.Contains);
            if (remainingTiles.Count == 0)
            {
                return;
            }

            // This guard keeps the retry loop below from spinning forever when no slot is free.
            if (occupiedPositions.All(t => t))
            {
                return;
            }

            var index = random.Next(remainingTiles.Count());
            var tileData = remainingTiles[index];
            int newPosition;
            do
            {
                // Retries random slots until one is free; with k of the 10 taken, each draw
                // succeeds with chance (10 - k)/10.
                newPosition = random.Next(10);
            } while (occupiedPositions[newPosition]);
            tileData.MakeVisible(newPosition);
            tilesCurrentlyVisible.AddVisibleTile(tileData);
            Game.InvokeObjectEventUpdate(tileData);
        }

        #endregion

        public void StopEngine()
        {
            threadManager.Stop();
        }

        public EngineStartEnum StartingCondition
        {
            get { return EngineStartEnum.OnIntroComplete; }
        }
    }
}
