/*
 * New feed pages are added automatically when full, or only explicitly.
 */
namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.Feed
{
	internal enum FeedNewPageEnum
	{
		AddAutomaticallyWhenFull,
		AddExplicitly,
	}
}
