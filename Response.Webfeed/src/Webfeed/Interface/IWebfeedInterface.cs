/*
 * Calls carrying fetched content, shutdown, and requests to poll a url.
 */
namespace MILATOR.Response.Webfeed.Interface
{
	public interface IWebfeedInterface
	{
		void OnWebfeedDeviceEventUpdate(string content, string contentType);
		void OnGameEventShutdown();
		void OnWebfeedEventRequest(string url, int pollingTime);
	}
}
