/*
 * Data-only join record pairing a licence id with a capability id.
 */
namespace MILATOR.Wordwall.Services
{
    public class LicenceCapability
    {
        public int LicenceCapabilityId { get; set; }
        public int LicenceId { get; set; }
        public int CapabilityId { get; set; }
    }
}
