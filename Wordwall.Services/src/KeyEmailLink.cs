/*
 * Data-only record linking a licence key string to an email address.
 */
namespace MILATOR.Wordwall.Services
{
    public class KeyEmailLink
    {
        public int KeyEmailLinkId { get; set; }
        public string LicenceKey { get; set; }
        public string Email { get; set; }
    }
}
