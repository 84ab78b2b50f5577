using MILATOR.Wordwall.Core.ObjectDatas.Tile.Enumerations;
using MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces;

namespace MILATOR.Wordwall.Core.ObjectDatas.Tile.Builders
{
    /// <summary>
    /// Makes the empty solution tile that a word typed in Word Find is entered into.
    /// </summary>
    public class WordFinderWordTileDataBuilder : ITileDataBuilder
    {
        public TileData Create()
        {
            return new WordFinderTileData(string.Empty, WordFinderEnum.Solution);
        }
    }
}
