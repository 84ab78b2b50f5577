/*
 * Names three vertical positions: top, bottom and centre.
 */
using MILATOR.Response.Wordpad.Device;

namespace MILATOR.Response.Wordpad.Interface.Units
{
    public enum FieldEnum
    {
		Top,
		Bottom,
		Center
    }
}
