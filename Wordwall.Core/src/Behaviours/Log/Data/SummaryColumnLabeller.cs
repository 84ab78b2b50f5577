/*
 * Delegate that returns the value for one column of a compound log item.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Log.Data
{
	public delegate object SummaryColumnLabeller (int column, CompoundLogItem item);
}
