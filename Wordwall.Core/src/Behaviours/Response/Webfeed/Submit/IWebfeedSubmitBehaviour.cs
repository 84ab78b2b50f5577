/*
 * Receives a feed item submitted through the webfeed command.
 */
using MILATOR.Response.Core;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Webfeed.Submit
{
	internal interface IWebfeedSubmitBehaviour : IBehaviour
	{
		void OnWebfeedCommandSubmit (FeedItem feedItem);
	}
}
