/*
 * Builds a bare tile from either a shape, marked single-sided, or text and an image, setting
 * nothing else.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
    public class TestTileData : TileData
    {
        public TestTileData(TileShapeEnum shape)
        {
            Shape = shape;
            Sided = Enumerations.SidedEnum.Single;
        }
        public TestTileData(string text, ContentDatas.IImageResource image)
        {
            PrimaryText = text;
            PrimaryImage = image;
        }
    }
}
