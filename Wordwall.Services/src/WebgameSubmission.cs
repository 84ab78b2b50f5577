/*
 * Data-only submission record: a submitter's forename, surname and unique id, the submission text,
 * a time, the web game id and a data index.
 */
using System;

namespace MILATOR.Wordwall.Services
{
    public class WebgameSubmission
    {
        public int WebgameSubmissionId { get; set; }
        public string Forename { get; set; }
        public string Surname { get; set; }
        public string UniqueId { get; set; }
        public string Submission { get; set; }
        public DateTime TimeStamp { get; set; }
        public int WebgameId { get; set; }
        public int DataIndex { get; set; }
    }
}
