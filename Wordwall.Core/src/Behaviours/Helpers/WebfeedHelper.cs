using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.Behaviours.Helpers
{
    internal static class WebfeedHelper
    {
        public static void ProcessUrl(string unformattedUrl, out string feedUrl, out string displayUrl)
        {
            string tempUrl = unformattedUrl.StripTags().Trim();
            if (!tempUrl.StartsWith("http://"))
            {
                if (tempUrl.Contains("://"))
                {
                    // change http[s/f]:// to http://
                    tempUrl = "http://" + tempUrl.Substring(tempUrl.IndexOf("://") + 3);
                }
                else if (tempUrl.Contains(":\\\\"))
                {
                    // change http[s/f]:\\ to http://
                    tempUrl = "http://" + tempUrl.Substring(tempUrl.IndexOf(":\\\\") + 3);
                }
                else
                {
                    tempUrl = "http://" + tempUrl;
                }
            }
            feedUrl = tempUrl;
            displayUrl = tempUrl.Substring("http://".Length);
        }
    }
}
