/*
 * Adds a feed item to, or removes one from, whatever implements this interface.
 */
using MILATOR.Response.Core;

namespace MILATOR.Wordwall.Core.Behaviours.Log.SubmitInterfaces
{
	internal interface IFeedItemSubmitInterface
	{
		void SubmitFeedItem (FeedItem item);
		void RemoveFeedItem (FeedItem item);
	}
}
