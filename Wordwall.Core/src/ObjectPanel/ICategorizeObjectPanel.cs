namespace MILATOR.Wordwall.Core.ObjectPanel
{
    /// <summary>
    /// The panel laying out the objects of a categorize game; the view picks the panel named
    /// CategorizeObjectPanel.
    /// </summary>
    public interface ICategorizeObjectPanel : IObjectPanel
    {
    }
}
