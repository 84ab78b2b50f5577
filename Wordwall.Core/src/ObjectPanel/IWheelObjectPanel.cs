namespace MILATOR.Wordwall.Core.ObjectPanel
{
    /// <summary>
    /// The panel laying out the objects of a spinning wheel game; the view picks the panel named
    /// WheelObjectPanel.
    /// </summary>
    public interface IWheelObjectPanel : IObjectPanel
    {
    }
}
