/*
 * Lets a hold gesture eliminate one segment tile, then rebuilds the wheel after a delay. The hold
 * is ignored when the segment is already eliminated, when an earlier elimination is still waiting
 * for its delayed step, or when two or fewer uneliminated tiles remain. While the delay runs, both
 * the local in-progress flag and the game's IsToolRunning flag are set. The timer callback clears
 * both flags after rebuilding the wheel and playing the restart sound.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Input.Gesture
{
    using Wordwall.Core.ObjectDatas;
    using Wordwall.Core.ObjectDatas.Tile;
    using Wordwall.Core.Sound;
    using Wordwall.Core.Threading;
    using Wordwall.Core.View;
    using Resources = Wordwall.Localization.Resources;

    internal class HoldToEliminateSegmentGestureInputBehaviour : SilentBehaviour, IGestureInputBehaviour
    {
        /// <summary>
        /// Set when a hold is accepted and cleared only inside the timer callback. Holds that
        /// arrive in between are dropped, so only one elimination is pending at a time.
        /// </summary>
        private bool isEliminationInProgress = false;

        #region IGestureInputBehaviour Members

        public void OnObjectCommandGestureInput(ObjectData obj, GestureInfo gesture)
        {
            ThreadManager timer;

            if (gesture.Type == GestureEnum.Hold && obj is SegmentTileData && !obj.AsTile.IsEliminated && !isEliminationInProgress)
            {
                // The count is read before this tile is marked. With 3 uneliminated tiles the hold
                // proceeds and leaves 2; with 2 it is ignored, so at least 2 tiles always stay.
                if (Game.UneliminatedTileCount <= 2)
                {
                    return;
                }

                isEliminationInProgress = true;
                Game.IsToolRunning = true;
                obj.AsTile.IsEliminated = true;
                Game.InvokeObjectEventUpdate(obj.AsTile);

                timer = new ThreadManager(1000, 1, Toolbox.Threading.ThreadProtectionEnum.Page);
                // The wheel rebuild runs in the delayed callback, after the tile has first been
                // shown as eliminated by the update above.
                timer.Execute = (s2, e2) =>
                                    {
                                        Game.InvokeObjectEventRebuildWheel();
                                        Game.InvokeObjectEventSound(SoundEnum.GameRestart, null);

                                        Game.IsToolRunning = false;
                                        isEliminationInProgress = false;
                                    };

                timer.Start();
            }
        }

        #endregion

        #region IInputBehaviour Members

        public InputModeEnum Mode
        {
            get { return InputModeEnum.Undefined; }
        }

        public string Instruction
        {
            get { return Resources.ControlHoldToEliminate; }
        }

        #endregion

        /// <summary>
        /// Declares that the theme must support segment elimination for this behaviour to be used.
        /// </summary>
        public override ThemeCapabilities GetThemeRequirements()
        {
            return new ThemeCapabilities() { SegmentEliminate = true };
        }
    }
}
