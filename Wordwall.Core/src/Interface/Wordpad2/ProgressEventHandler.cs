/*
 * Event handler delegate taking a sender and ProgressEventArgs.
 */
namespace MILATOR.Wordwall.Core.Interface.Wordpad2
{
	public delegate void ProgressEventHandler (object sender, ProgressEventArgs e);
}
