/*
 * Item count is either unlimited or capped by an option.
 */
namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
	internal enum ItemLimitEnum
	{
		NoLimit,
		ItemsLimitedByOption,
	}
}
