/*
 * Shows or hides a banner through IWaitingFeedback, whose write-only IsWaiting flag switches the
 * control's visibility.
 */
using System.Windows;
using System.Windows.Controls;

namespace MILATOR.Wordwall.View.Edit.Controls.Waiting
{
	public partial class WaitingBanner : UserControl, IWaitingFeedback
		{
		public WaitingBanner()
		    {
		    this.InitializeComponent();
		    }

		public bool IsWaiting
			{
			set
			    {
			    // Hidden rather than Collapsed, so the banner keeps its layout space while not
			    // waiting.
			    this.Visibility = value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
			    }
			}
		}
	}
