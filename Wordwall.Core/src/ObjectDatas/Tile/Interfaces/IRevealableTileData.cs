/*
 * Contract for tile data that can reveal itself and report whether revealing is available.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces
{
    public interface IRevealableTileData
    {
        void Reveal();
        bool IsRevealAvailable { get; }
    }
}
