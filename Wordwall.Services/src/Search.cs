/*
 * Data-only search log entry: the query text, the ids of the user, licence, locale, age band,
 * subject and client user, two tick counts and a time.
 */
using System;

namespace MILATOR.Wordwall.Services
{
    public class Search
    {
        public int SearchId { get; set; }
        public string Query { get; set; }
        public int UserId { get; set; }
        public int LicenceId { get; set; }
        public int LocaleId { get; set; }
        public int AgeBandId { get; set; }
        public int SubjectId { get; set; }
        public int ClientUserId { get; set; }
        /// <summary>
        /// Both tick counts are ints that stay zero unless assigned.
        /// </summary>
        public int QueryTicks { get; set; }
        public int ProcessingTicks { get; set; }
        public DateTime TimeStamp { get; set; }
    }
}
