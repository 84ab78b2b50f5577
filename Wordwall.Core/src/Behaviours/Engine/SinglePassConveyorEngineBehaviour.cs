/*
 * Moves the conveyor in one pass. It accelerates until position 2, coasts at constant speed, and
 * then decelerates once the position passes the tile count minus 2. At that point a one-off thread
 * plays the timeout sound and later ends the game by timeout. A negative velocity stops the
 * engine. After each step it counts the tiles still ahead of the position and shows that count as
 * progress whenever it changes.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.Threading;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Engine
{
    /// <summary>
    /// This engine is very simple. It just scrolls the tiles from beyond the right edge of the screen
    /// to past the first tile on the left
    /// </summary>
    internal class SinglePassConveyorEngineBehaviour : ConveyorEngineBehaviour
    {
        #region Behaviour constants
        private const double stopAcceleratingPosition = (double)2;
        private const double endOffset = -2;

        private const double startAcceleration = 0.000025;
        private const double endAcceleration = -0.000025;
        private bool hasStartedTimeout;
        #endregion
        private int lastTilesToGo;
        #region Behaviours
        public override void StartEngine()
        {
            base.StartEngine();
            hasStartedTimeout = false;
            UpdateTileProgress();
        }
        #endregion
        #region Tile progress engine
        protected override void Tick(double time)
        {
            if (position < stopAcceleratingPosition)
            {
                acceleration = startAcceleration;
            }
            else
                if (position > Game.ViewModel.Tiles.Count + endOffset)
            {

                acceleration = endAcceleration;

                // The flag keeps the timeout thread from starting again on each decelerating tick;
                // StartEngine resets it.
                if (!hasStartedTimeout)
                {
                    hasStartedTimeout = true;
                    var threadManager = new ThreadManager(2500, 4,
                        MILATOR.Wordwall.Toolbox.Threading.ThreadProtectionEnum.Game); //Play timeout sound -> game ends
                    threadManager.Execute += (s, e) =>
                     {
                         // The sound plays on the first run and the game timeout fires on the
                         // fourth.
                         if (e.Index == 0)
                         {
                             //Play timeout sound
                             Game.InvokeObjectEventSound(SoundEnum.GameTimeout, null);
                         }
                         if (e.Index == 3)
                         {
                             Game.OnGameTimeout();
                         }
                     };
                    threadManager.Start();
                }
            }
            else
            {
                acceleration = 0; //constant velocity
            }
            velocity += acceleration * time;
            // Deceleration drives velocity below zero, which stops the base thread; the position
            // update below still runs for this step.
            if (velocity < 0)
            {
                //abort conveyor - same as game over
                StopEngine();
            }
            position += velocity * time;
            UpdateTileProgress();
        }

        private void UpdateTileProgress()
        {
            int tilesToGo = 0;
            foreach (ConveyorTileData sc in Game.ViewModel.Tiles)
            {
                // Counts tiles strictly ahead of the conveyor position; the foreach casts every
                // tile to ConveyorTileData.
                if (sc.Position > position)
                {
                    tilesToGo++;
                }
            }

            // lastTilesToGo starts at 0, so nothing is shown until the count is non-zero.
            if (lastTilesToGo != tilesToGo)
            {
                lastTilesToGo = tilesToGo;
                Game.InvokeGameEventDisplayProgress(
                    string.Format(
                        Resources.GameConveyorItemsRemaining, tilesToGo), DisplayProgressEnum.HighPriorityPermanent);
            }
        }       

        public override IEnumerable<GameOption> GetOptions()
        {
            return null;
        }
        #endregion
    }
}
