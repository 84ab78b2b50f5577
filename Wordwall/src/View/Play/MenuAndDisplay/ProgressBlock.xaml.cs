/*
 * Shows a single text message that fades in and out with storyboards taken from the application
 * resources, and tracks its state as Hidden, Appearing, Visible or Disappearing. A request that
 * arrives while the opposite animation is running is recorded in queueShow or queueHide and
 * carried out when that animation completes. A non-persistent show starts a countdown on a timer,
 * and the countdown calls Hide when it reaches zero. A persistent show stops the countdown.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using MILATOR.Wordwall.Application;
using System.Timers;
using MILATOR.Wordwall.View.Play.Physics;

namespace MILATOR.Wordwall.View.Play.MenuAndDisplay
{
    public partial class ProgressBlock : UserControl
    {
        public enum ProgressEnum { Hidden, Appearing, Visible, Disappearing };
        /// <summary>
        /// Number of timer ticks before a temporary message hides. At the 2000 ms interval this is
        /// 10 s from a fresh start, or 8 to 10 s when the countdown is re-armed mid-interval.
        /// </summary>
        private const int hideWait = 5;

        private Timer timer;
        /// <summary>
        /// Zero means no countdown is running.
        /// </summary>
        private int hideCounter;

        private bool isPersistent;
        private bool queueHide;
        private bool queueShow;

        public ProgressBlock()
        {
            InitializeComponent();
            timer = new System.Timers.Timer();
            timer.Elapsed += new ElapsedEventHandler(ProcessTimer);
            timer.Interval = 2000;
            // System.Timers.Timer raises Elapsed through the SynchronizingObject, so ProcessTimer
            // goes through this adapter built on the control's Dispatcher.
            timer.SynchronizingObject = new DispatcherWinFormsCompatAdapter(this.Dispatcher);
        }

        public void Dispose()
        {
            if (timer != null) timer.Dispose();
        }
        private void StartHideCounter()
        {
            // The timer is started only when idle. A repeated show just resets the count, which
            // extends the wait without restarting the timer.
            if (hideCounter == 0)
            {
                timer.Start();
            }
            hideCounter = hideWait;
        }
        private void ProcessTimer(object source, ElapsedEventArgs e)
        {
            if (hideCounter > 0)
            {
                hideCounter--;
                // The timer stops itself at zero, so an idle control gets no further ticks.
                if (hideCounter == 0)
                {
                    Hide();
                    timer.Stop();
                }
            }
        }
        private void StopCounter()
        {
            timer.Stop();
            hideCounter = 0;
        }
        public object Sender { get; set; }
        public string Message
        {
            get { return LayoutRoot.Text; }
            set { LayoutRoot.Text = value; }
        }
        public void Show(bool isPersistent)
        {
            bool wasPersistent = this.isPersistent;
            this.isPersistent = isPersistent;
            queueHide = false;
            // When the message is already showing, or a re-show is queued during a fade-out, only
            // the persistence changes. Going from persistent to temporary starts the countdown,
            // and going from temporary to persistent stops it.
            if (Status == ProgressEnum.Appearing ||
                Status == ProgressEnum.Visible ||
                (queueShow && Status == ProgressEnum.Disappearing))
            {
                if (wasPersistent && !isPersistent)
                {
                    StartHideCounter();
                }
                if (!wasPersistent)
                {
                    if (isPersistent) StopCounter();
                }
                return;
            }
            // The fade-out's Completed handler sees queueShow and calls Show again with the stored
            // isPersistent.
            if (Status == ProgressEnum.Disappearing)
            {
                queueShow = true;
                return;
            }
            Status = ProgressEnum.Appearing;
            // Clone gives each call its own storyboard, so the Completed handler attached here is
            // not added to the shared resource.
            Storyboard sb = ((Storyboard)WordwallApp.TheApplication.Resources["GenericAnimationFastFadeIn"]).Clone();
            sb.Completed += delegate
            {
                Status = ProgressEnum.Visible;
                if (queueHide)
                {
                    Hide();
                }
            };
            sb.Begin(this);
            this.Visibility = Visibility.Visible;
            if (!this.isPersistent)
            {
                StartHideCounter();
            }
            else
            {
                StopCounter();
            }
        }
        public void Hide()
        {
            queueShow = false;
            // Hiding or hidden, or a hide already queued during a fade-in, means there is nothing
            // more to do.
            if (Status == ProgressEnum.Disappearing ||
                Status == ProgressEnum.Hidden ||
                (queueHide && Status == ProgressEnum.Appearing))
            {
                return;
            }
            // The fade-in's Completed handler sees queueHide and calls Hide once the message is
            // fully visible.
            if (Status == ProgressEnum.Appearing)
            {
                queueHide = true;
                return;
            }
            Status = ProgressEnum.Disappearing;
            Storyboard sb = ((Storyboard)WordwallApp.TheApplication.Resources["GenericAnimationSlowFadeOut"]).Clone();
            sb.Completed += delegate
            {
                Status = ProgressEnum.Hidden;
                if (queueShow)
                {
                    Show(isPersistent);
                }
                else
                {
                    // Only a real hide collapses the control and clears Sender and Message. A
                    // queued show keeps them.
                    this.Visibility = Visibility.Collapsed;
                    Sender = null;
                    Message = null;
                }
            };
            sb.Begin(this);
        }
        public ProgressEnum Status { get; private set; }
    }
}
