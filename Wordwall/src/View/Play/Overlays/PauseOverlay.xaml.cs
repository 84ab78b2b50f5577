/*
 * Overlay that hides itself on any mouse button release, marking the event handled.
 */
namespace MILATOR.Wordwall.View.Play.Overlays
{
	public partial class PauseOverlay : OverlayControl
	{
		public PauseOverlay()
		{
			InitializeComponent();

			MouseUp += (sender, e) =>
			{
				Hide(true);
				e.Handled = true;
			};
		}
	}
}
