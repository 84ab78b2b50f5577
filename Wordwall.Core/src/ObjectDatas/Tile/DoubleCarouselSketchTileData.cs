using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;

namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
    /// <summary>
    /// One of the two sketch tiles of an item side by side in a double carousel; both show the
    /// item's text, one on each hand side.
    /// </summary>
    public class DoubleCarouselSketchTileData : SketchTileData, IDoublePositionTileData
    {
        public DoubleCarouselSketchTileData(Item item, int position, HandEnum handSide)
        {
            PrimaryText = item.Text;
            PrimaryImage = item.Image;
            Shape = TileShapeEnum.Square;
            FaceShown = FaceEnum.Front;
            Position = position;
            HandSide = handSide;
        }

        public int Position { get; set; }

        public HandEnum HandSide { get; set; }
    }
}
