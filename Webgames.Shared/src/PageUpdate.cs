/*
 * Reports the current page number for one session.
 */
namespace MILATOR.Webgames.Shared
{
    public class PageUpdate
    {
        public int SessionId { get; set; }
        public int Page { get; set; }
    }
}
