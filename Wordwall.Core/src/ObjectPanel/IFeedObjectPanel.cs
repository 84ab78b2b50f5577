/*
 * Feed panel contract that exposes read-write row and column counts.
 */
namespace MILATOR.Wordwall.Core.ObjectPanel
{
    public interface IFeedObjectPanel : IObjectPanel
    {
        int Rows { get; set; }
        int Columns { get; set; }
    }
}
