/*
 * Passes a carousel offset straight through to the attached panel, so ObjectPanel must be set
 * before Offset is used. It also stores minimum and maximum values that Offset does not enforce.
 */
using MILATOR.Wordwall.Core.ObjectPanel;

namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.Feed
{
    internal class CarouselPosition
    {
        public int Offset { get { return objectPanel.Offset; } set { objectPanel.Offset = value; } }

        public int Minimum { get; set; }
        public int Maximum { get; set; }

        public ICarouselObjectPanel ObjectPanel { set { objectPanel = value; } }
        private ICarouselObjectPanel objectPanel;

    }
}
