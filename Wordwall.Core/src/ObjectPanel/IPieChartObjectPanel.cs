namespace MILATOR.Wordwall.Core.ObjectPanel
{
    /// <summary>
    /// The panel laying out the objects of a pie chart game; the view picks the panel named
    /// PieChartObjectPanel.
    /// </summary>
    public interface IPieChartObjectPanel : IObjectPanel
    {
    }
}
