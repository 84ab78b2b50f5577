/*
 * Data-only invite record that ties source and target strings to a licence key and a URL code and
 * keeps a visit count; both visit dates stay null until assigned.
 */
using System;

namespace MILATOR.Wordwall.Services
{
    public class Invite
    {
        public int InviteId { get; set; }
        public string InviteSource { get; set; }
        public string InviteTarget { get; set; }
        public string LicenceKey { get; set; }
        public string UrlCode { get; set; }
        public DateTime? FirstVisit { get; set; }
        public DateTime? LastVisit { get; set; }
        public int Visits { get; set; }
    }
}
