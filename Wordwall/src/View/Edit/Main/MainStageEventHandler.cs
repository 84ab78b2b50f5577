namespace MILATOR.Wordwall.View.Edit.Main
{
	/// <summary>
	/// Handles a click on a stage of the stage bar.
	/// </summary>
	public delegate void MainStageEventHandler(object sender, MainStageEventArgs e);
}
