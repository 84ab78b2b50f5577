using System;
using System.Windows;
using System.Windows.Media.Animation;
using MILATOR.Wordwall.Core.Sound;

namespace MILATOR.Wordwall.View.Play.Animation
{
    /// <summary>
    /// A storyboard element of a theme that plays one sound through the sound manager each time it
    /// becomes active. Without a sound manager (no sound device) it plays nothing.
    /// </summary>
    public class SoundAnimation : ParallelTimeline
    {
        public static ISoundManager SoundManager { get; set; }

        /// <summary>
        /// Copies of a timeline share its handlers, so one state change can reach the handler more
        /// than once; these remember the last clock and iteration played.
        /// </summary>
        private static Clock lastClock;
        private static int? lastIteration;

        public static readonly DependencyProperty SoundProperty =
            DependencyProperty.Register("Sound", typeof(SoundEnum), typeof(SoundAnimation));

        public static readonly DependencyProperty VolumeProperty =
            DependencyProperty.Register("Volume", typeof(float), typeof(SoundAnimation), new PropertyMetadata(1.0f));

        /// <summary>
        /// 0 is left, 1 is right.
        /// </summary>
        public static readonly DependencyProperty BalanceProperty =
            DependencyProperty.Register("Balance", typeof(float), typeof(SoundAnimation), new PropertyMetadata(0.5f));

        public SoundAnimation()
        {
            CurrentStateInvalidated += OnCurrentStateInvalidated;
        }

        public SoundEnum Sound
        {
            get { return (SoundEnum)GetValue(SoundProperty); }
            set { SetValue(SoundProperty, value); }
        }

        public float Volume
        {
            get { return (float)GetValue(VolumeProperty); }
            set { SetValue(VolumeProperty, value); }
        }

        public float Balance
        {
            get { return (float)GetValue(BalanceProperty); }
            set { SetValue(BalanceProperty, value); }
        }

        private static void OnCurrentStateInvalidated(object sender, EventArgs e)
        {
            Clock clock = sender as Clock;
            SoundAnimation timeline = clock == null ? null : clock.Timeline as SoundAnimation;
            if (timeline == null || clock.CurrentState != ClockState.Active || SoundManager == null)
            {
                return;
            }
            if (clock == lastClock && clock.CurrentIteration == lastIteration)
            {
                return;
            }
            lastClock = clock;
            lastIteration = clock.CurrentIteration;
            SoundManager.Play(timeline.Sound, timeline.Volume, timeline.Balance);
        }

        protected override Freezable CreateInstanceCore()
        {
            return new SoundAnimation();
        }
    }
}
