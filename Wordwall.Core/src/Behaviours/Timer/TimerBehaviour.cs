using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Feed;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;
using MILATOR.Wordwall.Core.Properties;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.Threading;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Toolbox.Threading;
using System;
using System.Collections.Generic;

namespace MILATOR.Wordwall.Core.Behaviours.Timer
{
    /// <summary>
    /// base class for all timer strategies - continue to use orginal interface definition
    /// </summary>
    abstract class TimerBehaviour : ITimerBehaviour
    {
        private Dictionary<int, int> pageDictionary;

        public abstract bool IsCountUp { get; }
        public abstract bool IsCountDown { get; }
        public abstract void Start();
        /// <summary>
        /// Remaining seconds for count-down timers, elapsed seconds for count-up.
        /// </summary>
        protected int seconds;
        /// <summary>
        /// The seconds the running ticker started from.
        /// </summary>
        private int startSeconds;
        private ThreadManager tm;
        public abstract bool IsExpired { get; }

        /// <summary>
        /// Sub-classes have differing behaviour
        /// </summary>
        protected abstract void Tick();

        /// <summary>
        /// Indicates what action should happen when the page changes - restart or continue.
        /// Note: If the game is not paginated this property can be left in its default "undefined" state.
        /// </summary>
        public TimerOnPageChangeEnum ActionOnPageChange { get; private set; }

        protected TimerBehaviour(TimerOnPageChangeEnum actionOnPageChange)
        {
            ActionOnPageChange = actionOnPageChange;
        }

        private bool isPaused;
        public bool IsPaused
        {
            protected get { return isPaused; }
            set { isPaused = value; }
        }

        /// <summary>
        /// The number of Timer tick events that have occurred since Start() was called.  
        /// A Tick is generally analagous to one second.  This is used to establish scoring 
        /// points for activities whose scoring is based partly on the time expended.
        /// </summary>
        public int Ticks
        {
            // A count-down's seconds are those left, so its ticks are counted from the start.
            get { return IsCountDown ? this.startSeconds - this.seconds : this.seconds; }
        }

        /// <summary>
        /// The timer behaviour will need a reference to the game to invoke events
        /// </summary>
        public WordwallGame Game { protected get; set; }

        /// <summary>
        /// Created the class global Threadmanger instance.  Calls .Stop() on any Threadmanger
        /// created earlier - for game restarts etc.
        /// </summary>
        protected void CreateTicker()
        {
            // Stopping any previous ticker first keeps two tickers from decrementing the same
            // count.
            Stop();
            startSeconds = seconds;
            // Ticks once per 1000 ms with an effectively unlimited repeat count; ticks run under a
            // lock.
            tm = new ThreadManager(1000, Int32.MaxValue, ThreadProtectionEnum.Game);
            tm.Execute += delegate { Tick(); };
            tm.Start();
        }

        public virtual IEnumerable<GameOption> GetOptions()
        {
            return null;
        }

        /// <summary>
        /// returns !null if this thread manager is active
        /// </summary>
        public bool IsRunning
        {
            get
            {
                // True only between CreateTicker and Stop; OptionalTimerBehaviour with a zero
                // value never starts one.
                return this.tm != null;
            }
        }
        /// <summary>
        /// by default restarting just starts the timer again
        /// </summary>
        public virtual void Restart()
        {
            Start();
        }

        /// <summary>
        /// sub-classes can allow the tick to continue to run when the page changes
        /// </summary>
        public void OnPageChange()
        {
            // Paginated games must choose Restart or Continue; Continue leaves the running count
            // untouched.
            if (ActionOnPageChange == TimerOnPageChangeEnum.Undefined)
            {
                throw new NotImplementedException("must define TimerOnPageChangeEnum as Restart or Continue if the activity is paginated");
            }
            if (ActionOnPageChange == TimerOnPageChangeEnum.Restart)
            {
                Start();
            }
        }

        /// <summary>
        /// should be called whenever the game status changes to SHOW
        /// normally as the result of the GAME ENDS tool being run
        /// </summary>
        public void Stop()
        {
            if (tm != null)
            {
                this.tm.Stop();
                this.tm = null;
            }
        }
        public ThemeCapabilities GetThemeRequirements()
        {
            return null;
        }
    }

    /// <summary>
    /// default timer behaviour for timed mode games
    /// </summary>
    class CountdownTimerBehaviour : TimerBehaviour
    {
        private readonly CountdownGameOption countDownProperty;

        /// <summary>
        /// Only use this constructor if timing is always active and not optional
        /// (otherwise assume default 0 seconds.)
        /// </summary>
        /// <param name="numberOfSeconds">how long should the game last for?</param>
        public CountdownTimerBehaviour(int numberOfSeconds, TimerOnPageChangeEnum actionOnPageChange = TimerOnPageChangeEnum.Undefined)
            : base(actionOnPageChange)
        {
            this.countDownProperty = new CountdownGameOption(Xml.TimerProperty, numberOfSeconds);
        }

        /// <summary>
        /// Just return the one option this behaviour uses - countdown, so can't be 0.
        /// </summary>
        public override IEnumerable<GameOption> GetOptions()
        {
            return new List<GameOption>()
                       {
                           this.countDownProperty
                       };
        }

        public override bool IsExpired
        {
            get
            {
                // Also true before Start is called, since seconds defaults to 0.
                return this.seconds == 0;
            }
        }

        public override bool IsCountDown
        {
            get { return true; }
        }

        public override bool IsCountUp
        {
            get { return false; }
        }

        /// <summary>
        /// start the number of seconds and create a threadmanager to keep count
        /// </summary>
        public override void Start()
        {
            this.seconds = this.countDownProperty.Value;
            CreateTicker();
        }

        /// <summary>
        /// called once a second
        /// </summary>
        protected override void Tick()
        {
            // A paused tick changes nothing, so the count resumes where it stopped.
            if (IsPaused)
            {
                return;
            }
            this.seconds--;
            // At 5 seconds left all sounds stop and the warning sound plays.
            if (this.seconds == 5)
            {
                // Fire action stop all sounds - fires for timed modes even if Stop Background music is NOT set!
                this.Game.InvokeObjectEventStopSounds();
                // warning tick-tock
                this.Game.InvokeObjectEventSound(SoundEnum.GameTimeout);
            }
            // Stop runs last so the timeout handlers see the ticker still set.
            if (this.seconds == 0)
            {
                this.Game.LogTimerExpired();
                this.Game.OnGameTimeout();
                // stop the thread manager
                Stop();
            }
            // Fires on every tick, including the final 0.
            this.Game.InvokeGameEventTimerChanged(this.seconds);
        }
    }

    /// <summary>
    /// used where the timer setting is optional
    /// </summary>
    class OptionalTimerBehaviour : TimerBehaviour
    {
        /// <summary>
        /// -1: count up, 0: no timer, >0: count down
        /// </summary>
        private TimerGameOption timerProperty = new TimerGameOption(Xml.TimerProperty, 0);

        public OptionalTimerBehaviour(TimerOnPageChangeEnum actionOnPageChange = TimerOnPageChangeEnum.Undefined)
            : base(actionOnPageChange)
        {
        }

        /// <summary>
        /// Override the base
        /// </summary>
        public override bool IsCountUp
        {
            get { return this.timerProperty.Value < 0; }
        }

        /// <summary>
        /// Override the base
        /// </summary>
        public override bool IsCountDown
        {
            get { return this.timerProperty.Value > 0; }
        }

        public override IEnumerable<GameOption> GetOptions()
        {
            return new List<GameOption>
                       {
                           this.timerProperty
                       };
        }

        /// <summary>
        /// Sets the game timer back to its starting value and restarts
        /// </summary>
        public override void Start()
        {
            // A zero value means no timer: -1 tells the view to hide it and no ticker is created.
            if (this.timerProperty.Value == 0)
            {
                this.Game.InvokeGameEventTimerChanged(-1);
                return;
            }
            // Count-up starts at 0; count-down starts at the configured value, e.g. 60 counts 59,
            // 58 and so on.
            this.seconds = IsCountUp ? 0 : this.timerProperty.Value;
            CreateTicker();
            this.Game.InvokeGameEventTimerChanged(this.seconds);
        }

        /// <summary>
        /// esp good for count down games
        /// </summary>
        public override bool IsExpired
        {
            get { return IsCountDown && this.seconds == 0; }
        }

        /// <summary>
        /// called once a second
        /// </summary>
        protected override void Tick()
        {
            if (IsPaused)
            {
                return;
            }
            if (IsCountDown)
            {
                this.seconds--;
                if (this.seconds == 5)
                {
                    // Fire action stop all sounds - fires for timed modes even if Stop Background music is NOT set!
                    this.Game.InvokeObjectEventStopSounds();
                    // warning tick-tock
                    this.Game.InvokeObjectEventSound(SoundEnum.GameTimeout);
                }
                if (this.seconds == 0)
                {
                    this.Game.LogTimerExpired();
                    this.Game.OnGameTimeout();
                    Stop();
                }
            }
            if (this.IsCountUp)
            {
                this.seconds++;
            }

            this.Game.InvokeGameEventTimerChanged(this.seconds);
        }
    }

    /// <summary>
    /// adapter for CarouselPosition
    /// </summary>
    class CarouselTimerBehaviour : TimerBehaviour
    {
        /// <summary>
        /// has a predefined external carousel position
        /// </summary>
        private readonly CarouselPosition carouselPosition;

        /// <summary>
        /// No option - always active
        /// </summary>
        private readonly CountdownGameOption countDownProperty = new CountdownGameOption(Xml.TimerProperty, 10);

        public CarouselTimerBehaviour(CarouselPosition carouselPosition, TimerOnPageChangeEnum actionOnPageChange = TimerOnPageChangeEnum.Undefined)
            : base(actionOnPageChange)
        {
            this.carouselPosition = carouselPosition;
        }

        /// <summary>
        /// return countdown
        /// </summary>
        public override IEnumerable<GameOption> GetOptions()
        {
            return new List<GameOption>()
                       {
                           this.countDownProperty
                       };
        }

        /// <summary>
        /// null game over - last page
        /// </summary>
        public override bool IsExpired
        {
            get
            {
                // Expired only when the countdown is done and the offset has reached the last
                // tile, e.g. 5 tiles with offset 4.
                return this.seconds == 0 && !(this.carouselPosition.Offset < (Game.ViewModel.Tiles.Count - 1));
            }
        }

        public override bool IsCountDown
        {
            get { return true; }
        }

        public override bool IsCountUp
        {
            get { return false; }
        }

        /// <summary>
        /// Sets the game timer back to the countdown value
        /// </summary>
        public override void Start()
        {
            // Resets the count without starting a ticker; Restart adds the ticker.
            this.seconds = this.countDownProperty.Value;
            this.Game.InvokeGameEventTimerChanged(this.seconds);
        }

        /// <summary>
        /// used for switch changed
        /// </summary>
        public override void Restart()
        {
            Start();
            CreateTicker();
        }

        /// <summary>
        /// called once a second
        /// </summary>
        protected override void Tick()
        {
            if (IsPaused)
            {
                return;
            }
            // Outside Play the count is frozen and -1 hides the display, but the ticker keeps
            // running.
            if (Game.Progress != ProgressEnum.Play)
            {
                // keep active if still selecting on show mode
                // e.g. memory match
                this.Game.InvokeGameEventTimerChanged(-1);
                return;
            }
            this.seconds--;
            if (this.seconds == 5)
            {
                // Fire action stop all sounds - fires for timed modes even if Stop Background Music is not set! 
                this.Game.InvokeObjectEventStopSounds();
                // warning tick-tock
                this.Game.InvokeObjectEventSound(SoundEnum.GameTimeout);
            }
            if (this.seconds == 0)
            {
                // Stops ticking before the carousel advances; no new ticker is created here, so
                // Restart must be called to continue.
                Stop();
                this.Game.LogTimerExpired();
                foreach (TileData tile in Game.ViewModel.Tiles)
                {
                    // Flips every tile up to and including the current offset to its back face.
                    if (((IPositionTileData)tile).Position <= this.carouselPosition.Offset)
                    {
                        tile.FaceShown = FaceEnum.Back;
                        this.Game.InvokeObjectEventUpdate(tile);
                    }
                }

                if (this.carouselPosition.Offset < this.carouselPosition.Maximum)
                {
                    // drop front tile!
                    this.Game.IsToolRunning = true;
                    this.carouselPosition.Offset += 1;
                    this.Game.InvokePanelEventArrange();
                    this.Game.InvokeGameEventTimerChanged(this.countDownProperty.Value);
                    var tm = new ThreadManager(250, 1)
                                 {
                                     Execute =
                                         delegate
                                             {
                                                 this.Game.IsToolRunning = false;
                                             }
                                 };
                    tm.Start();
                }
                else
                {
                    // At the maximum offset there is nothing left to advance, so the game times
                    // out.
                    this.Game.OnGameTimeout();
                }
            }
            else
            {
                this.Game.InvokeGameEventTimerChanged(this.seconds);
            }
        }
    }
}
