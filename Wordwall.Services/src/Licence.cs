/*
 * Data-only licence record with name, district, postcode, locale and school ids, a user count and
 * dates.
 */
using System;

namespace MILATOR.Wordwall.Services
{
    public class Licence
    {
        public int LicenceId { get; set; }
        public string Name { get; set; }
        public string District { get; set; }
        public string Postcode { get; set; }
        public int LocaleId { get; set; }
        public int SchoolId { get; set; }
        public DateTime? CreateDate { get; set; }
        public int UserCount { get; set; }
        /// <summary>
        /// Unlike the other ids, this one is nullable, so null can be told apart from zero.
        /// </summary>
        public int? CapabilityId { get; set; }
        public DateTime? ExpiryDate { get; set; }
    }
}
