/*
 * Data-only entry pairing an activity id with its URL string; ActivityListResponse holds a list of
 * these.
 */
namespace MILATOR.Wordwall.Services.Structures
{
    public class ActivityInfo
    {
        public int ActivityId { get; set; }
        public string ActivityUrl { get; set; }
    }
}
