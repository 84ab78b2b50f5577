namespace MILATOR.Wordwall.Core.ObjectPanel
{
    /// <summary>
    /// The panel laying out the objects of a check list game; the view picks the panel named
    /// CheckObjectPanel.
    /// </summary>
    public interface ICheckObjectPanel : IObjectPanel
    {
    }
}
