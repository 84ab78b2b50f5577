/*
 * Holds one card of a combination activity. Each card is built face down, in its deck, with a
 * square shape. The deck number serves as both its palette index and its zoom group.
 */
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;

namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
    public class CombinationTileData : TileData
    {
        public CombinationTileData(Item item, int deck, int orderWithinDeck)
        {
            PaletteIndex = deck;
            IsBackColored = true;
            PrimaryText = item.Text;
            OrderWithinDeck = orderWithinDeck;
            Shape = TileShapeEnum.Square;
            PrimaryImage = item.Image;
            FaceShown = FaceEnum.Back;
            Deck = deck;
            Location = CombinationLocationEnum.InTheDeck;
        }

        public bool IsShuffling { get; set; }

        public int Deck { get; private set; }

        public int OrderWithinDeck { get; set; }

        public CombinationLocationEnum Location { get; set; }

        /// <summary>
        /// Cards of the same deck report the same zoom group. OrderWithinDeck and IsShuffling have
        /// no effect on it.
        /// </summary>
        public override int? ZoomGroup
        {
            get
            {
                return Deck;
            }
        }
    }
}
