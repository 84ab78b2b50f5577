namespace MILATOR.Wordwall.Core.ObjectPanel
{
    /// <summary>
    /// A carousel showing two tiles side by side at each position; the view picks the panel named
    /// DoubleCarouselObjectPanel.
    /// </summary>
    public interface IDoubleCarouselObjectPanel : ICarouselObjectPanel
    {
    }
}
