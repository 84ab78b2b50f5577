/*
 * Asks the game to poll the web feed named by the solo item's text, using the URL that
 * WebfeedHelper extracts from it and a fixed polling time of 30.
 */
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.ContentDatas;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Webfeed.Request
{
    internal class WebfeedRequestBehaviour : SilentBehaviour, IWebfeedRequestBehaviour
    {
        private const int pollingTime = 30;

        public void Request()
        {
            // The content must be SoloData; the type text from ProcessUrl is not used.
            Item item = (Game.ContentData as SoloData).SoloItem;
            string urlText, typeText;
            WebfeedHelper.ProcessUrl(item.Text, out urlText, out typeText);
            Game.InvokeFeedEventRequest(urlText, pollingTime);
        }
    }
}
