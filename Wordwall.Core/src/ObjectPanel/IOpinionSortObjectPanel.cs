/*
 * Opinion sort panel contract with read-write scale position and row counts.
 */
namespace MILATOR.Wordwall.Core.ObjectPanel
{
    public interface IOpinionSortObjectPanel : IObjectPanel
    {
        int ScalePositions { get; set; }
        int Rows { get; set; }
    }
}
