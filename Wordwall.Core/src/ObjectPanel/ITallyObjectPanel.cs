/*
 * Row and column counts for a tally panel; this interface does not extend IObjectPanel.
 */
namespace MILATOR.Wordwall.Core.ObjectPanel
{
    public interface ITallyObjectPanel
    {
        int Rows { get; set; }
        int Columns { get; set; }
    }
}
