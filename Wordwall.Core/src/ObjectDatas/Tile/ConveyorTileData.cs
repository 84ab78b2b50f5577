/*
 * Holds a square conveyor tile: its text and image, its position, the conveyor place it occupies
 * and a points value. Swap trades position and place with another conveyor tile.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
    public class ConveyorTileData : TileData, IPositionTileData
    {
        public ConveyorTileData(Item item, int position) {
            PrimaryText = item.Text;
            PrimaryImage = item.Image;
            Position = position;
            Place = null;
            Shape = TileShapeEnum.Square;
            // Points are parsed from the item's Text1 by the Wordwall XML helper.
            Points = WordwallXmlHelper.ConvertWordwallXmlToInteger(item.Text1);
        }

        public int Position { get; set; }

        public ConveyorPlaceData Place { get; set; }

        public int Points { get; set; }

        public double RelativePosition { get; set; }

        /// <summary>
        /// The other tile must be a ConveyorTileData, or the cast throws. Both fields are exchanged
        /// and the swap always reports success.
        /// </summary>
        public override bool Swap(TileData otherTile) {
            ConveyorTileData other = (ConveyorTileData)otherTile;
            int position = Position;
            Position = other.Position;
            other.Position = position;
            ConveyorPlaceData place = Place;
            Place = other.Place;
            other.Place = place;
            return true;
        }

    }
}
