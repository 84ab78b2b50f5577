/*
 * Data-only record pairing a job id and name with a locale id.
 */
namespace MILATOR.Wordwall.Services
{
    public class Job
    {
        public int JobId { get; set; }
        public string Name { get; set; }
        public int LocaleId { get; set; }
    }
}
