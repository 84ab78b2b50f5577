/*
 * Two-state setting: not wrapped or wrapped.
 */
namespace MILATOR.Wordwall.Core.Behaviours.ObjectPanel
{
	internal enum WrappedEnum
	{
		NotWrapped,
		Wrapped,
	}
}
