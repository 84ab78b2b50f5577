using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;

namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
    /// <summary>
    /// A sketch tile on a grid, titled with its item's text and starting on the given face.
    /// </summary>
    public class GridSketchTileData : SketchTileData, IPositionTileData
    {
        public GridSketchTileData(Item item, int position, FaceEnum frontOrBack)
        {
            PrimaryText = item.Text;
            PrimaryImage = item.Image;
            Shape = TileShapeEnum.Square;
            FaceShown = frontOrBack;
            Position = position;
        }

        public int Position { get; set; }

        /// <summary>
        /// Swaps positions only. otherTile must be a GridSketchTileData, or the cast throws.
        /// </summary>
        public override bool Swap(TileData otherTile)
        {
            var tile = (GridSketchTileData)otherTile;

            int p = Position;
            Position = tile.Position;
            tile.Position = p;

            return true;
        }
    }
}
