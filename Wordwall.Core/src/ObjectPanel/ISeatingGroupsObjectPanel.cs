namespace MILATOR.Wordwall.Core.ObjectPanel
{
    /// <summary>
    /// The panel laying out the objects of a seating groups game; the view picks the panel named
    /// SeatingGroupsObjectPanel.
    /// </summary>
    public interface ISeatingGroupsObjectPanel : IObjectPanel
    {
    }
}
