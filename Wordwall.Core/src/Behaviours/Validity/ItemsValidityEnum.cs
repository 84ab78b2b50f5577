/*
 * Validity rule: valid when there are items, or when there are none.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Validity
{
	internal enum ItemsValidityEnum
	{
		ValidIfHasItems,
		ValidIfNoItems,
	}
}
