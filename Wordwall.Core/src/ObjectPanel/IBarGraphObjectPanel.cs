namespace MILATOR.Wordwall.Core.ObjectPanel
{
    /// <summary>
    /// The panel laying out the objects of a bar graph and pictogram game; the view picks the panel named
    /// BarGraphObjectPanel.
    /// </summary>
    public interface IBarGraphObjectPanel : IObjectPanel
    {
    }
}
