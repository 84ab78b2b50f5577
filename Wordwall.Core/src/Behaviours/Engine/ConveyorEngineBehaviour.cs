/*
 * Base for conveyor engines. StartEngine resets position, velocity and acceleration and starts a
 * thread. While the game is in play and a conveyor exists, the thread measures elapsed time and
 * lets the subclass's Tick advance velocity and position unless paused. It then plays a wheel
 * sound every fifth of a tile and pushes the new position into the first conveyor's offset.
 * Subclasses supply only Tick and work through the protected fields.
 */
using System;
using MILATOR.Wordwall.Core.Behaviours.Input;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Threading;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Engine
{
    internal abstract class ConveyorEngineBehaviour : SilentBehaviour, IEngineBehaviour
    {
        private const double StartPosition = -2; //Defines where the first tile should be

        private const int tickConstant = 5; //each time 1/tickConstant of a tile is passed we have a tick sound
        private long lastTicks;

        #region Variables
        protected ThreadManager tm;
        protected double velocity;
        protected double acceleration;
        protected double position;      
        #endregion
        private int lastTickPosition;

        public double Position { get { return position; } }

        public virtual void StartEngine()
        {
            position = StartPosition;
            acceleration = 0;
            velocity = 0;
            if (tm != null)
            {
                tm.Stop();
            }
            // Seeds the clock so the first handler run measures from engine start.
            lastTicks = DateTime.Now.Ticks;
            tm = new ThreadManager(20, Int32.MaxValue, Toolbox.Threading.ThreadProtectionEnum.Page);
            tm.Execute += (s, e) =>
            {
                if (Game.Progress != ProgressEnum.Play || Game.ViewModel.Conveyors.Count == 0)
                {
                    return;
                }

                var currentTicks = DateTime.Now.Ticks;
                // DateTime ticks are 100 ns, so 200000 is 20 ms and a multiplier of 1 means one 20
                // ms step; a 50 ms gap gives 2.5, clamped to 2, and a 5 ms gap gives 0.25, raised
                // to 0.5.
                double timeMultiplier = (currentTicks - lastTicks) / 200000d;
                if (timeMultiplier < 0.5)
                {
                    timeMultiplier = 0.5;
                }
                if (timeMultiplier > 2)
                {
                    timeMultiplier = 2;
                }

                if (!this.Game.IsPaused)
                {
                    Tick(timeMultiplier);
                }
                lastTicks = currentTicks;

                // The cast truncates toward zero: position 0.39 gives 1 and 0.41 gives 2, so the
                // sound plays each time a fifth-of-a-tile boundary is crossed.
                var tickPosition = (int) (position*tickConstant);
                if (tickPosition != lastTickPosition)
                {
                    lastTickPosition = tickPosition;
                    Game.InvokeObjectEventSound(Sound.SoundEnum.TileWheel, null);

                }
                
                // Skipping unchanged positions avoids an arrange event on every tick while paused
                // or stopped.
                if (position != Game.ViewModel.Conveyors[0].Offset)
                {
                    Game.ViewModel.Conveyors[0].Offset = position;
                    Game.InvokePanelEventArrange(AnimationEnum.Animated);
                }
            };

            tm.Start();
        }

        protected abstract void Tick(double time);

        public void StopEngine()
        {
            if (tm != null)
            {
                tm.Stop();
                tm = null;
            }
        }

        public EngineStartEnum StartingCondition
        {
            get { return EngineStartEnum.OnIntroComplete; }
        }
    }
}
