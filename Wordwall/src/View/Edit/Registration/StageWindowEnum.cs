namespace MILATOR.Wordwall.View.Edit.Registration
{
    /// <summary>
    /// How a registration window was left. Cancel is the default, kept when the window is closed
    /// any other way.
    /// </summary>
    public enum StageWindowEnum
    {
        /// <summary>
        /// Closed or cancelled
        /// </summary>
        Cancel = 0,

        /// <summary>
        /// Go on to the next stage
        /// </summary>
        Next = 1,

        /// <summary>
        /// Go back to the stage before
        /// </summary>
        Back = 2,

        /// <summary>
        /// A service request of the stage failed
        /// </summary>
        Error = 3
    }
}
