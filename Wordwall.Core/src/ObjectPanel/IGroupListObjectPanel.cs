namespace MILATOR.Wordwall.Core.ObjectPanel
{
    /// <summary>
    /// The panel laying out the objects of a group list game; the view picks the panel named
    /// GroupListObjectPanel.
    /// </summary>
    public interface IGroupListObjectPanel : IObjectPanel
    {
    }
}
