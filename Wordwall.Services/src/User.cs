/*
 * Data-only user account record: name, email, password string, login count, licence and key ids,
 * admin rights and flags, a blocked flag, a machine id, a locale and dates.
 */
using System;

namespace MILATOR.Wordwall.Services
{
    public class User
    {
        public int UserId { get; set; }
        public string Forename { get; set; }
        public string Surname { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public int LoginCount { get; set; }
        public int LicenceId { get; set; }
        public int AdminRights { get; set; }
        public bool UnderConstruction { get; set; }
        /// <summary>
        /// Both dates are nullable, so an unset expiry or creation date stays null rather than
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? ExpiryDate { get; set; }
        public DateTime? CreateDate { get; set; }
        public string MachineId { get; set; }
        public int KeyId { get; set; }
        public bool IsAdmin { get; set; }
        public bool IsBlocked { get; set; }
        public int LocaleId { get; set; }
        /// <summary>
        /// Nullable, unlike the other ids, so a user with no capability holds null instead of zero.
        /// </summary>
        public int? CapabilityId { get; set; }
    }
}
