/*
 * After a pair is made, either reveal it or eliminate it.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Input.Gesture
{
	internal enum PostPairActionEnum
	{
		Reveal,
		Eliminate
	}
}
