/*
 * Data-only purchase order record linking a user, key and capability, and holding order
 * references, school name and postcode, size and reseller text, notes, contact details and a time.
 */
using System;

namespace MILATOR.Wordwall.Services
{
    public class PurchaseOrder
    {
        public int PurchaseOrderId { get; set; }
        public int UserId { get; set; }
        public int KeyId { get; set; }
        public int CapabilityId { get; set; }
        public DateTime TimeStamp { get; set; }
        public string PurchaseOrderRef { get; set; }
        public string SalesOrderRef { get; set; }
        public string SchoolName { get; set; }
        public string SchoolAddressPostcode { get; set; }
        /// <summary>
        /// Nullable, so an order without a device limit stays null instead of zero.
        /// </summary>
        public int? DeviceLimit { get; set; }
        public string SchoolSize { get; set; }
        public string Reseller { get; set; }
        public string Notes { get; set; }
        public string ContactName { get; set; }
        public string ContactEmail { get; set; }
        public string ContactTelNo { get; set; }
        /// <summary>
        /// Defaults to false, so an order counts as not cancelled until this is set.
        /// </summary>
        public bool Cancelled { get; set; }
    }
}
