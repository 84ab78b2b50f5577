using System.Globalization;
using System.Windows;

namespace MILATOR.Wordwall.Application.Managers
{
    /// <summary>
    /// Asks the developer for the range of activities to take screenshots of.
    /// </summary>
    public partial class ScreenshotBatchTool : Window
    {
        private readonly ScreenshotBatchInfo batchInfo;

        public ScreenshotBatchTool(ScreenshotBatchInfo batchInfo)
        {
            InitializeComponent();

            this.batchInfo = batchInfo;
            StartIdBox.Text = batchInfo.StartId.ToString(CultureInfo.InvariantCulture);
            RangeBox.Text = batchInfo.Range.ToString(CultureInfo.InvariantCulture);

            OkButton.Click += (s, e) =>
            {
                int startId, range;
                // The dialog stays open until both values are whole numbers.
                if (int.TryParse(StartIdBox.Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out startId) &&
                    int.TryParse(RangeBox.Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out range) && range > 0)
                {
                    this.batchInfo.StartId = startId;
                    this.batchInfo.Range = range;
                    DialogResult = true;
                }
            };
        }
    }
}
