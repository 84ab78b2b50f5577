using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;

namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
    /// <summary>
    /// A sketch tile in a carousel, titled with its item's text.
    /// </summary>
    public class CarouselSketchTileData : SketchTileData, IPositionTileData
    {
        public CarouselSketchTileData(Item item, int index)
        {
            PrimaryText = item.Text;
            PrimaryImage = item.Image;
            Shape = TileShapeEnum.Square;
            FaceShown = FaceEnum.Front;
            Position = index;
        }

        public int Position { get; set; }
    }
}
