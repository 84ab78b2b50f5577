/*
 * Data-only login record: time, user, machine id, locale, version, response code, licence and IP
 * string.
 */
using System;

namespace MILATOR.Wordwall.Services
{
    public class Login
    {
        public int LoginId { get; set; }
        public DateTime TimeStamp { get; set; }
        public int UserId { get; set; }
        public string MachineId { get; set; }
        public int LocaleId { get; set; }
        public int VersionId { get; set; }
        public int ResponseCodeId { get; set; }
        public int LicenceId { get; set; }
        public string Ip { get; set; }
        /// <summary>
        /// The only nullable field here, so a login with no device rule can hold null rather than
        /// zero.
        /// </summary>
        public int? DeviceRuleId { get; set; }
    }
}
