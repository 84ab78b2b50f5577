/*
 * Data-only join record pairing a user id with an age band id.
 */
namespace MILATOR.Wordwall.Services
{
    public class UserAgeBand
    {
        public int UserAgeBandId { get; set; }
        public int UserId { get; set; }
        public int AgeBandId { get; set; }
    }
}
