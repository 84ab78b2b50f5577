namespace MILATOR.Wordwall.Core.ObjectPanel
{
    /// <summary>
    /// The panel laying out the objects of a missing word sort game; the view picks the panel named
    /// MissingWordSortObjectPanel.
    /// </summary>
    public interface IMissingWordSortObjectPanel : IObjectPanel
    {
    }
}
