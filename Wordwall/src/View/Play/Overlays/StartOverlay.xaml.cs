namespace MILATOR.Wordwall.View.Play.Overlays
{
	/// <summary>
	/// Shown before the game begins (or resumes): a tap, click or key closes it, and the play
	/// window then starts the intro or resumes the game.
	/// </summary>
	public partial class StartOverlay : OverlayControl
	{
		public StartOverlay()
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
