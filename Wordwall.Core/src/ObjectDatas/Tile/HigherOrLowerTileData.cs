/*
 * Holds one card of a higher-or-lower activity. Its rank is parsed from the item's Text1, its
 * visible side comes from the caller, and its fixed position doubles as the zoom group.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Toolbox.Xml;

namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
    public class HigherOrLowerTileData : TileData
    {
        public HigherOrLowerTileData(Item item, int startingPosition, FaceEnum frontOrBack, bool showValues)
        {
            PaletteIndex = null;
            PrimaryText = item.Text;
            Shape = TileShapeEnum.Square;
            Position = startingPosition;
            PrimaryImage = item.Image;
            FaceShown = frontOrBack;
            // Text1 is read as a number for ranking. When showValues is set, the same text, with
            // tags stripped, is shown as the bottom label.
            Rank = item.Text1.ConvertWordwallXmlToFloat();
            if (showValues)
                PrimaryBottomText = item.Text1.StripTags();
        }

        public int Position { get; private set; }

        public double Rank { get; private set; }

        public override int? ZoomGroup
        {
            get
            {
                return Position;
            }
        }
    }
}
