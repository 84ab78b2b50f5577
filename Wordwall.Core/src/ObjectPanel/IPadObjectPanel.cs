namespace MILATOR.Wordwall.Core.ObjectPanel
{
    /// <summary>
    /// The panel laying out the objects of a drawing pad game; the view picks the panel named
    /// PadObjectPanel.
    /// </summary>
    public interface IPadObjectPanel : IObjectPanel
    {
    }
}
