namespace MILATOR.Wordwall.Core.ObjectPanel
{
    /// <summary>
    /// The panel laying out the objects of a group list sort game; the view picks the panel named
    /// GroupListSortObjectPanel.
    /// </summary>
    public interface IGroupListSortObjectPanel : IObjectPanel
    {
    }
}
