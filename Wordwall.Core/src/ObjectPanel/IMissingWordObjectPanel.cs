namespace MILATOR.Wordwall.Core.ObjectPanel
{
    /// <summary>
    /// The panel laying out the objects of a missing word game; the view picks the panel named
    /// MissingWordObjectPanel.
    /// </summary>
    public interface IMissingWordObjectPanel : IObjectPanel
    {
    }
}
