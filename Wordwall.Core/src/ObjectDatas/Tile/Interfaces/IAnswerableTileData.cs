/*
 * Contract for tile data that checks whether an integer answer is correct.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Tile.Interfaces
{
    public interface IAnswerableTileData
    {
        bool IsAnswerCorrect(int answer);
    }
}
