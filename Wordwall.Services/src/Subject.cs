/*
 * Data-only record pairing a subject id and name with a locale id.
 */
namespace MILATOR.Wordwall.Services
{
    public class Subject
    {
        public int SubjectId { get; set; }
        public string Name { get; set; }
        public int LocaleId { get; set; }
    }
}
