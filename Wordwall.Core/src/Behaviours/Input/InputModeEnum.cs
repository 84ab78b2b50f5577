/*
 * Input modes; Undefined is zero, so it is the enum's default value.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Input
{
    public enum InputModeEnum
    {
        Undefined = 0,
        Normal = 1,
        Drag = 2,
        Spin = 3,
        Multi = 4,
    }
}
