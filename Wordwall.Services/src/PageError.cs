/*
 * Data-only error entry with a numeric code, exception text and a time.
 */
using System;

namespace MILATOR.Wordwall.Services
{
    public class PageError
    {
        public int PageErrorId { get; set; }
        public int Code { get; set; }
        public string Exception { get; set; }
        public DateTime TimeStamp { get; set; }
    }
}
