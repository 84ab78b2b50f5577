/*
 * Assembly-internal static string holding one message value that is shared by all of its callers.
 */
namespace MILATOR.Wordwall.Services
{
    internal static class SearchHelper
    {
        public static string QueryMessage { get; set; }
    }
}
