/*
 * Game callbacks for a newly joined feed author and each submitted item.
 */
using MILATOR.Response.Core;
using MILATOR.Response.Webfeed.Device;

namespace MILATOR.Response.Webfeed.Game
{
	public interface IWebfeedGame
	{
		void OnWebfeedCommandJoin(WebfeedDeviceNode node);
		void OnWebfeedCommandSubmit(FeedItem feedItem);
	}
}
