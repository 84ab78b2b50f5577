/*
 * Delegate that returns the value for one column of a log item.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Log.Data
{
	public delegate object LogColumnLabeller (int column, LogItem item);
}
