/*
 * Data-only record of a failed licence attempt: the error text, the person's name and email, an IP
 * string, the licence and key, and a time.
 */
using System;

namespace MILATOR.Wordwall.Services
{
    public class LicenceFail
    {
        public int LicenceFailId { get; set; }
        public string Error { get; set; }
        public string Forename { get; set; }
        public string Surname { get; set; }
        public string Email { get; set; }
        public string Ip { get; set; }
        public int LicenceId { get; set; }
        /// <summary>
        /// Non-nullable, so it reads as DateTime.MinValue if never assigned, whereas ErrorId below
        /// can be null.
        /// </summary>
        public DateTime TimeStamp { get; set; }
        public int? ErrorId { get; set; }
        public string LicenceKey { get; set; }
    }
}
