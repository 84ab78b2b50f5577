using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;

namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
    /// <summary>
    /// A tile showing one item of a feed (a pupil's answer or a news item). Its text is the feed
    /// item's title; a disabled feed item is left out when the results are converted.
    /// </summary>
    public class FeedTileData : TileData, IPositionTileData
    {
        public FeedTileData(FeedItem item, int position, int? paletteIndex = null)
        {
            FeedItem = item;
            Position = position;
            PaletteIndex = paletteIndex;
            PrimaryText = item.Title;
            Shape = TileShapeEnum.Square;
            FaceShown = FaceEnum.Front;
        }

        public FeedItem FeedItem { get; private set; }

        public int Position { get; set; }

        public void IncludeTileInConversion()
        {
            FeedItem.IsDisabled = false;
        }

        public void ExcludeTileFromConversion()
        {
            FeedItem.IsDisabled = true;
        }

        /// <summary>
        /// Copies the tile's edited text back to its feed item.
        /// </summary>
        public void SyncChanges()
        {
            FeedItem.Title = PrimaryText;
        }

        /// <summary>
        /// Swaps positions only. otherTile must be a FeedTileData, or the cast throws.
        /// </summary>
        public override bool Swap(TileData otherTile)
        {
            var tile = (FeedTileData)otherTile;

            int p = Position;
            Position = tile.Position;
            tile.Position = p;

            return true;
        }
    }
}
