/*
 * Declares a single contract for handing an exception to a reporter.
 */
namespace MILATOR.Wordwall.Toolbox.Error
{
    public interface IExceptionReporter
    {
        void ReportException(System.Exception ex);
    }
}
