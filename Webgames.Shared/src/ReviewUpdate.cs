/*
 * Groups per-player option data under a single session id.
 */
namespace MILATOR.Webgames.Shared
{
    public class ReviewUpdate
    {
        public int SessionId { get; set; }
        public PlayerOptionValue[] Data { get; set; }
    }
}
