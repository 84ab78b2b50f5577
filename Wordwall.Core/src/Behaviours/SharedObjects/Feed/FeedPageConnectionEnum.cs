/*
 * Feed pages either run on from one another or stay separate.
 */
namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.Feed
{
	internal enum FeedPageConnectionEnum
	{
		Continous,
		Separate
	}
}
