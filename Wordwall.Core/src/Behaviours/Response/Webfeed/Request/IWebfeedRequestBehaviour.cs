/*
 * Behaviour with a single parameterless Request call for the webfeed.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Response.Webfeed.Request
{
	internal interface IWebfeedRequestBehaviour : IBehaviour
	{
		void Request();
	}
}
