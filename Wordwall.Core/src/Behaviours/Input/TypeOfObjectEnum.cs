/*
 * Distinguishes tile objects from check objects, Tile being zero, Check one.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Input
{
    public enum TypeOfObjectEnum
    {
        Tile = 0,
        Check = 1,
    }
}
