namespace MILATOR.Wordwall.Core.ObjectPanel
{
    /// <summary>
    /// The panel laying out the objects of a true or false game; the view picks the panel named
    /// BooleanObjectPanel.
    /// </summary>
    public interface IBooleanObjectPanel : IObjectPanel
    {
    }
}
