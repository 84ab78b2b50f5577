namespace MILATOR.Wordwall.Application.Managers
{
    /// <summary>
    /// The range of activities that the developer screenshot batch takes screenshots of.
    /// </summary>
    public class ScreenshotBatchInfo
    {
        public ScreenshotBatchInfo()
        {
            StartId = 1;
            Range = 100;
        }

        /// <summary>
        /// The id of the first activity.
        /// </summary>
        public int StartId { get; set; }

        /// <summary>
        /// How many activities from StartId on.
        /// </summary>
        public int Range { get; set; }
    }
}
