namespace MILATOR.Wordwall.Core.ObjectPanel
{
    /// <summary>
    /// The panel laying out the objects of a true or false review game; the view picks the panel named
    /// BooleanReviewObjectPanel.
    /// </summary>
    public interface IBooleanReviewObjectPanel : IObjectPanel
    {
    }
}
