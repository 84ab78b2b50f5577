namespace MILATOR.Wordwall.View.Edit.Controls.Waiting
{
    /// <summary>
    /// A control that shows that a service request is under way.
    /// </summary>
    public interface IWaitingFeedback
    {
        /// <summary>
        /// True while the request runs
        /// </summary>
        bool IsWaiting { set; }
    }
}
