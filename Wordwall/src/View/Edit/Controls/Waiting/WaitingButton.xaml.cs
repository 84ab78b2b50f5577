/*
 * Wraps an inner button so that it can show a waiting icon in place of its text. Clicks on the
 * inner button are re-raised to Click subscribers, and style and text are passed straight to the
 * inner parts.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MILATOR.Wordwall.View.Toolbox;

namespace MILATOR.Wordwall.View.Edit.Controls.Waiting
{
	public partial class WaitingButton : UserControl, IWaitingFeedback
		{
		private bool isWaiting;

		public EventHandler Click;

		public WaitingButton()
		    {
		    this.InitializeComponent();

		    // Subscribers receive this control as sender, with empty event args.
		    this.TheButton.Click += (sender, e) =>
		        {
		        if (this.Click != null)
		            this.Click(this, EventArgs.Empty);
		        };
		    }

		public Style ButtonStyle
			{
			get
			    {
			    return this.TheButton.Style;
			    }
			set
			    {
			    this.TheButton.Style = value;
			    }
			}

		public Style TextStyle
			{
			get
			    {
			    return this.ButtonText.Style;
			    }
			set
			    {
			    this.ButtonText.Style = value;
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
			    // Setting the same value again does nothing, so the icon is not told to start
			    // again.
			    if (value == this.isWaiting)
			        return;

			    this.isWaiting = value;
			    // The text is hidden, not collapsed, so it still reserves its space while the icon
			    // is shown.
			    this.ButtonText.Visibility = value ? Visibility.Hidden : System.Windows.Visibility.Visible;
			    this.WaitingIcon.IsWaiting = this.isWaiting;
			    }
			}

		public string Text
			{
			get
			    {
			    return this.ButtonText.Text;
			    }
			set
			    {
			    this.ButtonText.Text = value;
			    }
			}
		}
	}
