/*
 * Data-only join record pairing a user id with a subject id.
 */
namespace MILATOR.Wordwall.Services
{
    public class UserSubject
    {
        public int UserSubjectId { get; set; }
        public int UserId { get; set; }
        public int SubjectId { get; set; }
    }
}
