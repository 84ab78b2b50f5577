/*
 * Grid page directions, numbered consecutively from 0x28 to 0x2B.
 */
using MILATOR.Response.Wordpad.Device;
using MILATOR.Response.Wordpad.Interface.Image;

namespace MILATOR.Response.Wordpad.Interface.Pages
{
    public enum GridPageEnum
    {
        Up = 0x28,
        Down = 0x29,
        Left = 0x2A,
        Right = 0x2B
    }
}
