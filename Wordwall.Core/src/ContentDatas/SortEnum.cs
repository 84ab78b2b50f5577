/*
 * Sort orders: alphabetical or numeric, in either direction, or random.
 */
namespace MILATOR.Wordwall.Core.ContentDatas
{
	public enum SortEnum
	{
		Alphabetically,
		ReverseAlphabetically,
		Numerically,
		ReverseNumerically,
		Random,
	}
}
