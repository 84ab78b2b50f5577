/*
 * Seating panel contract whose column and row counts can be set but not read.
 */
namespace MILATOR.Wordwall.Core.ObjectPanel
{
    public interface ISeatingObjectPanel : IObjectPanel
    {
        int Columns { set; }
        int Rows { set; }
    }
}
