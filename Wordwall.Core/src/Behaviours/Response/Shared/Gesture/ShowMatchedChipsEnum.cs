/*
 * Where matched chips are shown: on places or on labels.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.Gesture
{
	internal enum ShowMatchedChipsEnum
	{
		Places,
		Labels,
	}
}
