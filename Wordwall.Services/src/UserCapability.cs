/*
 * Data-only join record pairing a user id with a capability id.
 */
namespace MILATOR.Wordwall.Services
{
    public class UserCapability
    {
        public int UserCapabilityId { get; set; }
        public int UserId { get; set; }
        public int CapabilityId { get; set; }
    }
}
