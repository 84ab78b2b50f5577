using System;

namespace MILATOR.Wordwall.Application
{
    /// <summary>
    /// Thrown when an error report could not be sent to the web service, so that the caller can
    /// keep the report another way.
    /// </summary>
    public class ErrorReportException : Exception
    {
        public ErrorReportException()
            : base("The error report could not be sent.")
        {
        }
    }
}
