/*
 * Scale orientation, where Vertical is 0 and Horizontal is 1.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Scale
{
    public enum ScaleOrientation
    {
        Vertical,
        Horizontal,
    }
}
