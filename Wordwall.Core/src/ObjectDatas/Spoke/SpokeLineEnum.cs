/*
 * Spoke line shapes, where Straight is 0 and AngularBend is 1.
 */
namespace MILATOR.Wordwall.Core.ObjectDatas.Spoke
{
    public enum SpokeLineEnum
    {
        Straight,
        AngularBend,
    }
}
