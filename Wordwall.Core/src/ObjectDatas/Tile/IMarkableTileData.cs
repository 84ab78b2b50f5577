/*
 * Combines the restart and reveal contracts with answered, correct and marked flags, an integer
 * marking order and a Mark action.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Tile
{
    public interface IMarkableTileData : Object.Interfaces.IRestartableObjectData, Interfaces.IRevealableTileData
    {
        int MarkingOrder { get; }
        bool IsCorrect { get; }
        bool IsAnswered { get; }
        bool IsMarked { get; }
        void Mark();
        void Reveal();
    }
}
