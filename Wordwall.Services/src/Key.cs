/*
 * Data-only key record holding the key value with its type, licence, capability, device limit and
 * duration ids and counts, plus blocked and closed flags.
 */
using System;

namespace MILATOR.Wordwall.Services
{
    public class Key
    {
        public int KeyId { get; set; }
        public string Value { get; set; }
        public int KeyTypeId { get; set; }
        public int LicenceId { get; set; }
        public bool IsBlocked { get; set; }
        public int CapabilityId { get; set; }
        public bool IsClosed { get; set; }
        public int DeviceLimit { get; set; }
        public int DurationMonths { get; set; }
        /// <summary>
        /// Nullable, so an unset date stays null, while the bool flags default to false and the
        /// ints to zero.
        /// </summary>
        public DateTime? ActivationDate { get; set; }
    }
}
