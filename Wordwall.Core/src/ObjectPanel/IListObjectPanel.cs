/*
 * List panel contract that exposes the label alignment, Left as 0 or Right as 1.
 */
namespace MILATOR.Wordwall.Core.ObjectPanel
{
    public interface IListObjectPanel : IObjectPanel
    {
        LabelAlignEnum LabelAlign { get; set; }
    }
}
