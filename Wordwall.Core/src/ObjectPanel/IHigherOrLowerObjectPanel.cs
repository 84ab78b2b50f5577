namespace MILATOR.Wordwall.Core.ObjectPanel
{
    /// <summary>
    /// The panel laying out the objects of a higher or lower game; the view picks the panel named
    /// HigherOrLowerObjectPanel.
    /// </summary>
    public interface IHigherOrLowerObjectPanel : IObjectPanel
    {
    }
}
