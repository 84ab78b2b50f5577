/*
 * Data-only issue report holding the user id, app and OS version strings, the issue text and a
 * time.
 */
using System;

namespace MILATOR.Wordwall.Services
{
    public class ReportIssue
    {
        public int ReportIssueId { get; set; }
        public int UserId { get; set; }
        public string AppVersion { get; set; }
        public string OSVersion { get; set; }
        public string Issue { get; set; }
        public DateTime TimeStamp { get; set; }
    }
}
