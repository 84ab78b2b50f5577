/*
 * Grid panel contract with row and column counts plus a None, Even or Odd bonding style.
 */
namespace MILATOR.Wordwall.Core.ObjectPanel
{
    public interface IGridObjectPanel : IObjectPanel
    {
        int Rows { get; set; }
        int Columns { get; set; }
        BondingStyleEnum Bonding { get; set; }
    }
}
