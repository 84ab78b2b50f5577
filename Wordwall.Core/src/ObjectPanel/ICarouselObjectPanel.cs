/*
 * Carousel panel contract that adds a settable integer Offset to the base object panel.
 */
namespace MILATOR.Wordwall.Core.ObjectPanel
{
    public interface ICarouselObjectPanel : IObjectPanel
    {
        int Offset { get; set; }
    }
}
