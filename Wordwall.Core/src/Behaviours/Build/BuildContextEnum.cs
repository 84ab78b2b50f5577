/*
 * Distinguishes two build contexts, Host as zero and Webgame as one.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Build
{
    public enum BuildContextEnum
    {
        Host = 0,
        Webgame = 1,
    }
}
