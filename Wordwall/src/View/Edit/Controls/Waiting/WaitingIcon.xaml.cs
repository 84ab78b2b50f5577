/*
 * Displays a progress image that spins a full turn each second while waiting and is collapsed
 * otherwise. IsLight picks a light or dark image from the application's resources. IsWaiting
 * either starts a new storyboard that repeats forever, or stops and drops the current one. The
 * animation path targets the angle of a RotateTransform, so the image's RenderTransform must
 * already hold one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace MILATOR.Wordwall.View.Edit.Controls.Waiting
{
	public partial class WaitingIcon : UserControl, IWaitingFeedback
		{
		private static readonly Uri darkSource = new Uri("pack://application:,,,/Wordwall;component/View/Edit/Resources/Images/iconProgressDark.png");

		private static readonly Uri lightSource = new Uri("pack://application:,,,/Wordwall;component/View/Edit/Resources/Images/iconProgressLight.png");

		/// <summary>
		/// Length of one full turn.
		/// </summary>
		private const int durationInSeconds = 1;

		private bool isLight;

		private bool isWaiting;

		private Storyboard theStoryboard;

		public WaitingIcon()
		    {
		    this.InitializeComponent();
		    }

		public bool IsLight
			{
			get
			    {
			    return this.isLight;
			    }
			set
			    {
			    this.isLight = value;
			    // A new bitmap is built on every set, even when the value is unchanged.
			    this.TheIcon.Source = new BitmapImage(this.isLight ? lightSource : darkSource);
			    }
			}

		public bool IsWaiting
			{
			get
			    {
			    return this.isWaiting;
			    }
			set
			    {
			    if (value == this.isWaiting)
			        return;

			    this.isWaiting = value;

			    this.TheIcon.Visibility = this.isWaiting ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
			    if (this.isWaiting)
			        this.BeginRotatingStoryboard();
			    else if (this.theStoryboard != null)
			        {
			        // Stop resets the angle, and dropping the reference lets the next wait build a
			        // fresh storyboard.
			        this.theStoryboard.Stop();
			        this.theStoryboard = null;
			        }
			    }
			}

		private void BeginRotatingStoryboard()
		    {
		    this.theStoryboard = new Storyboard();

		    this.theStoryboard.RepeatBehavior = RepeatBehavior.Forever;

		    // Hours, minutes, seconds, so (0, 0, 1) is one second per turn.
		    var duration = new TimeSpan(0, 0, durationInSeconds);

		    // Rotate a full turn.
		    DoubleAnimation animation = new System.Windows.Media.Animation.DoubleAnimation();
		    animation.From = 000.0;
		    animation.To   = 360.0;
		    animation.Duration = new Duration(duration);

		    Storyboard.SetTarget(animation, TheIcon);

		    // Animate the angle of the icon's RotateTransform.
		    Storyboard.SetTargetProperty(animation, new PropertyPath("(UIElement.RenderTransform).(RotateTransform.Angle)"));

		    // Add the animation to the Storyboard.
		    this.theStoryboard.Children.Add(animation);

		    // Passing true makes the storyboard controllable, which the later Stop call needs in
		    // order to take effect.
		    this.theStoryboard.Begin(this.TheIcon, true);
		    }
		}
	}
