/*
 * Label panel contract with a read-write flag that allows horizontal labels.
 */
namespace MILATOR.Wordwall.Core.ObjectPanel
{
    public interface ILabelObjectPanel : IObjectPanel
    {
        bool AllowHorizontalLabels { get; set; }
    }
}
