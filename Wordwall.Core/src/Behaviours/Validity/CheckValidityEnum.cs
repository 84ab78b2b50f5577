/*
 * Validity rule: valid when checked, or valid when not checked.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Validity
{
	internal enum CheckValidityEnum
	{
		ValidIfChecked,
		ValidIfNotChecked,
	}
}
