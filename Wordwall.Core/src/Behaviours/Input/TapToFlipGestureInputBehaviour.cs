using System;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.GameOptions;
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
    /// Reveals a tile on tap or flick, holds it for the delay, then eliminates it, turns it back or
    /// leaves it up. The game succeeds once no live tile is still face down.
    /// </summary>
    internal class TapToFlipGestureInputBehaviour : SilentBehaviour, IGestureInputBehaviour
    {
        #region Option: Delay

        /// <summary>
        /// Delay is in whole seconds, 3 by default, with the spinner range 1 to 10. It is
        /// multiplied by 1000 for the timer, so 3 gives a 3000 ms wait.
        /// </summary>
        readonly SpinGameOption delayProperty = new SpinGameOption(Properties.Xml.DelayProperty, 3, Resources.GameDelayOnItem, 1, 10);

        public int Delay { get { return delayProperty.Value; } set { delayProperty.Value = value; } }

        public override System.Collections.Generic.IEnumerable<GameOption> GetOptions()
        {
            return new GameOption[] { delayProperty };
        }
        #endregion

        /// <summary>
        /// Fixed at construction. It decides both the timed action after a reveal and whether
        /// tapping an already revealed tile turns it back.
        /// </summary>
        readonly PostFlipActionEnum postFlipAction;

        public TapToFlipGestureInputBehaviour(PostFlipActionEnum postFlipAction)
        {
            this.postFlipAction = postFlipAction;
        }

        public InputModeEnum Mode { get { return InputModeEnum.Undefined; } }

        public void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            // Ignore all subsequent gestures until tool has finished
            if (Game.IsToolRunning)
            {
                return;
            }

            // Only handle taps and flicks
            if (gesture.Type == GestureEnum.Tap || gesture.IsGestureFlick())
            {
                // This is only for TileData
                tile = obj as TileData;
                // Non-tile objects fall through with no effect and leave IsToolRunning unchanged.
                if (tile != null)
                {
                    // Only if the tile is facing down...
                    if (tile.FaceShown == FaceEnum.Front)
                    {
                        // Then block all further commands, then zoom in
                        Game.IsToolRunning = true;
                        // Zooming first and flipping in the callback keeps the flip from starting
                        // while the zoom animation is still running.
                        if (!Game.IsZoomedIn)
                        {
                            // We should wait until the zoom in is done
                            Game.ZoomToObject(obj, AfterZoomInAction);
                        }
                        else {
                            // We're already zoomed in, so skip all that
                            AfterZoomInAction();
                        }
                    }
                    else
                    {
                        // Only if the tile is facing up and we're set to "turn back", then flip the tile over
                        if (postFlipAction == PostFlipActionEnum.TurnBack)
                        {
                            // This is an immediate turn-back with no delay and no IsToolRunning
                            // block. It only runs for TurnBack, so the other modes leave a
                            // revealed tile up when it is tapped again.
                            Game.InvokeObjectEventSound(SoundEnum.TileFlip, obj);
                            tile.FaceShown = FaceEnum.Front;
                            Game.InvokeObjectEventUpdate(tile);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This holds the tile from the most recent reveal. It is safe only because IsToolRunning
        /// blocks a second reveal until the timed action has finished with this tile.
        /// </summary>
        TileData tile;

        /// <summary>
        /// Runs the flip on a ThreadManager with zero delay, then schedules the post-flip action
        /// Delay seconds later. IsToolRunning stays true across the whole sequence.
        /// </summary>
        private void AfterZoomInAction()
        {
            new ThreadManager(0, 1, Toolbox.Threading.ThreadProtectionEnum.Page)
            {
                Execute = (s, e) =>
                {
                    // When the zoom in is finished, flip the tile over
                    Game.InvokeObjectEventSound(SoundEnum.TileFlip, tile);
                    tile.FaceShown = FaceEnum.Back;
                    Game.InvokeObjectEventUpdate(tile);

                    // Wait for the selected delay
                    new ThreadManager(1000 * delayProperty.Value, 1, Toolbox.Threading.ThreadProtectionEnum.Page)
                    {
                        Execute = (s2, e2) =>
                        {
                            // Perform the user-selected Post-Flip Action
                            switch (postFlipAction)
                            {
                                case PostFlipActionEnum.Eliminate:
                                    // Eliminate the tile...
                                    tile.IsEliminated = true;

                                    // Update the tile view model
                                    Game.InvokeObjectEventUpdate(tile);
                                    break;
                                case PostFlipActionEnum.TurnBack:
                                    // Turn the tile back...
                                    tile.FaceShown = FaceEnum.Front;
                                    Game.InvokeObjectEventUpdate(tile);
                                    break;
                                case PostFlipActionEnum.None:
                                    // Do nothing to this tile...
                                    break;
                            }

                            // Zoom back out
                            Game.ZoomOut();

                            // Stop blocking further commands
                            Game.IsToolRunning = false;

                            // Check to see if the game is finished
                            bool gameFinished = true;
                            // Front means face down here. Any live tile still showing Front means
                            // the game is not finished. If every tile is eliminated, the loop
                            // finds none and success fires.
                            foreach (var t in Game.ViewModel.Tiles)
                            {
                                // Ignore eliminated tiles
                                if (!t.IsEliminated)
                                {
                                    // Check facing of all existing tiles
                                    if (t.FaceShown == FaceEnum.Front)
                                    {
                                        // Tile still facing down, so game is not finished yet
                                        gameFinished = false;
                                        break;
                                    }
                                }
                            }
                            if (gameFinished)
                            {
                                Game.OnGameSuccess();
                            }
                        }
                    }.Start();
                }
            }.Start();
        }

        #region Editor

        public string Instruction { get { return Resources.ControlTapToFlip; } }
        #endregion
    }
}
