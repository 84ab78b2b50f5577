/*
 * Drives a spinning wheel of tiles from drag input through a friction physics engine. StartEngine
 * builds the engine, sets its ridges from the uneliminated tile count via RebuildWheel and hooks
 * the stop and position events. Drag commands feed touches into the engine. Each position change
 * maps the angle to a section, highlights the matching uneliminated tile, redraws the wheel and
 * zooms by speed. When the wheel stops after a fast spin, the highlighted tile is shown face up
 * and the others are obscured for a while before zooming out. engine stays null until StartEngine
 * runs.
 */
using System;
using System.Threading;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.Physics;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.Threading;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Input.Wheel
{
    internal class DragToSpinWheelInputBehaviour : SilentBehaviour, IWheelInputBehaviour, IEngineBehaviour
    {
        #region Constants

        // Minimum speed, to zoom in
        private const double lowerSpeedThreshold = 2;
        // Maximum speed, to zoom out
        private const double higherSpeedThreshold = 3;

        #endregion

        #region Fields

        /// <summary>
        /// Created in StartEngine; the stop and drag methods check it for null first.
        /// </summary>
        LinearFrictionEngine engine;

        /// <summary>
        /// previousSection holds the last section handled, so section work runs only when the wheel
        /// crosses into a new one.
        /// </summary>
        private int previousSection, currentSection;
        /// <summary>
        /// Set once the speed passes higherSpeedThreshold while zoomed in. OnStopped reveals a tile
        /// only if it is set, then clears it, so a slow nudge reveals nothing.
        /// </summary>
        private bool hasExceededThresholdSpeed = false;
        /// <summary>
        /// The tile currently highlighted; it is cleared when another takes its place and revealed
        /// when the wheel stops.
        /// </summary>
        private TileData highlightedTile;

        #endregion

        #region Editor Properties

        public string Instruction
        {
            get { return Resources.ControlDragToSpin; }
        }

        #endregion

        #region Behaviour Implementation

        public EngineStartEnum StartingCondition
        {
            get { return EngineStartEnum.Immediately; }
        }

        public InputModeEnum Mode
        {
            get { return InputModeEnum.Spin; }
        }

        /// <summary>
        /// Starts the wheel centred in the first section: with 8 tiles each section is 45 degrees,
        /// so Position starts at 22.5. Positions range from 0 to 360.
        /// </summary>
        public void StartEngine()
        {
            // The size of one section
            double sectionSize = 360.0 / Game.ViewModel.Tiles.Count;

            // Instantiate the wheel engine
            engine = new LinearFrictionEngine
            {
                Position = sectionSize / 2,
                MinimumAcceleration = 0.0001,
                MinimumSpeed = 0.01,
                MaximumSpeed = 20,
                TouchFriction = 2,
                FirstOrderDrag = 0.010,
                ConstantDrag = 0.008,
                MaximumPosition = 360,
                MinimumPosition = 0
            };

            // Set up the wheel properties
            RebuildWheel();

            engine.Stopped = (s, e) =>
            {
                // Do any outstanding stop business
                OnStopped();
            };
            // While the game is paused, the event is flagged with Revert, and the section, redraw
            // and zoom handling is skipped.
            engine.PositionChanged += (s, e) =>
            {
                if (Game.IsPaused)
                {
                    e.Revert = true;
                }
                else
                {
                    // Do business on position change
                    OnPostionChanged();
                }
            };

            // Draws the starting position before any movement happens.
            Game.InvokeObjectEventWheelMove(engine.Position, engine.Velocity);
        }

        public void StopEngine()
        {
            if (engine != null)
                engine.Stop();
        }

        #endregion

        #region Engine

        /// <summary>
        /// After a spin that exceeded the threshold, shows the highlighted tile's front, plays a
        /// sound and obscures every other tile.
        /// </summary>
        private void OnStopped()
        {
            if (hasExceededThresholdSpeed)
            {
                hasExceededThresholdSpeed = false;

                Game.InvokeObjectEventSound(SoundEnum.ChipMinor, null);

                if (highlightedTile != null)
                {
                    if (highlightedTile.FaceShown == FaceEnum.Back)
                    {
                        highlightedTile.FaceShown = FaceEnum.Front;

                        Game.InvokeObjectEventUpdate(highlightedTile);
                    }

                    Game.ObscureAllExcept(highlightedTile);

                    // After a 3000 ms delay, every obscured tile is cleared. The thread then
                    // sleeps another 3 seconds before zooming out, so the zoom-out comes about 6
                    // seconds after the stop.
                    var tm = new ThreadManager(3000, 1, Toolbox.Threading.ThreadProtectionEnum.Page);
                    tm.Execute += (s2, e2) =>
                    {
                        foreach (var t in Game.ViewModel.Tiles)
                        {
                            if (t.IsObscured)
                            {
                                t.IsObscured = false;

                                Game.InvokeObjectEventUpdate(t);
                            }
                        }
                        Thread.Sleep(3000);
                        Game.ZoomOut();
                    };
                    tm.Start();
                }
            }
        }

        #endregion



        #region Specialisations


        /// <summary>
        /// Maps currentSection to the matching tile by counting only uneliminated tiles.
        /// </summary>
        private void OnSectionChanged()
        {
            // Ignore if we're out of range
            if (currentSection < 0 && currentSection >= Game.ViewModel.Tiles.Count)
                return;

            TileData relevant = null;

            // Find the tile for this section
            foreach (var tile in Game.ViewModel.Tiles)
            {
                if (!tile.IsEliminated)
                {
                    if (currentSection == 0)
                    {
                        relevant = tile;
                        break;
                    }

                    --currentSection;
                }
            }

            // A section past the last uneliminated tile returns here, with no highlight change and
            // no sound.
            if (relevant == null)
                return;

            // Highlight it if not null
            if (relevant != null)
            {
                // The previously highlighted tile is cleared here, and highlightedTile always ends
                // up as the latest one.
                if (highlightedTile != null && highlightedTile != relevant)
                {
                    highlightedTile.IsHighlighted = false;
                    Game.InvokeObjectEventUpdate(highlightedTile);
                }
                relevant.IsHighlighted = true;
                Game.InvokeObjectEventUpdate(relevant);
                highlightedTile = relevant;
            }

            // Play the sound effect, even if we're obscured
            Game.InvokeObjectEventSound(SoundEnum.TileWheel, null);
        }

        /// <summary>
        /// Called for each engine move that happens while the game is not paused.
        /// </summary>
        private void OnPostionChanged()
        {
            // Update the sections
            currentSection = (int)(engine.Position / engine.RidgeSpacing);
            if (currentSection != previousSection)
            {
                // Update the section
                previousSection = currentSection;

                // Do specialisation
                OnSectionChanged();
            }

            // Redraw the view
            Game.InvokeObjectEventWheelMove(engine.Position, engine.Velocity);

            // If we exceed a threshold speed, zoom out
            double absVelocity = Math.Abs(engine.Velocity);
            // The zoom-out limit (3) sits above the zoom-in limit (2). Speeds in between change
            // nothing, so the view does not flip back and forth near a single limit.
            if (Game.IsZoomedIn && absVelocity > higherSpeedThreshold)
            {
                Game.ZoomOut();
                hasExceededThresholdSpeed = true;
            }

            // If we fall below a threshold speed, zoom in
            if (Game.IsZoomedOut && absVelocity < lowerSpeedThreshold)
            {
                // Zooms in on the first static object, not on a tile.
                Game.ZoomToObject(Game.ViewModel.Statics[0], null);
            }
        }

        /// <summary>
        /// Recomputes the ridges from the current uneliminated count each time it is called. With
        /// fewer than 2 tiles the wheel is a plain circle.
        /// </summary>
        public void RebuildWheel()
        {
            int uneliminatedCount = Game.UneliminatedTileCount;

            if (uneliminatedCount < 2)
            {
                // Use a circle
                engine.IsRidged = false;
            }
            else
            {
                // Use a ridged wheel, centred
                engine.IsRidged = true;
                // For example, 5 uneliminated tiles give ridges every 72 degrees. OnPostionChanged
                // divides by this same spacing to find sections.
                engine.RidgeSpacing = 360.0 / uneliminatedCount;
                engine.RidgeForce = 0.05;
            }
        }


        #endregion

        #region Commands

        /// <summary>
        /// Drag commands are ignored until StartEngine has created the engine.
        /// </summary>
        public void OnObjectCommandWheelDragDown(double angle, double radius)
        {
            if (engine != null)
                engine.TouchDown(angle, radius);
        }

        public void OnObjectCommandWheelDragMove(double angle, double radius)
        {
            if (engine != null)
                engine.TouchDown(angle, radius);
        }

        public void OnObjectCommandWheelDragUp()
        {
            if (engine != null)
                engine.TouchUp();
        }

        #endregion
    }
}
