/*
 * Data-only subscription record: an email, four yes/no preferences that default to false, and a
 * time.
 */
using System;

namespace MILATOR.Wordwall.Services
{
    public class UpdateRequest
    {
        public int UpdateRequestId { get; set; }
        public string Email { get; set; }
        public bool Offers { get; set; }
        public bool Major { get; set; }
        public bool Minor { get; set; }
        public bool Blog { get; set; }
        public DateTime TimeStamp { get; set; }
    }
}
