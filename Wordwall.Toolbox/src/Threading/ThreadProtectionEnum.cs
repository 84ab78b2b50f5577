/*
 * Declares three protection levels, Page, Game and Application, with no behaviour.
 */
namespace MILATOR.Wordwall.Toolbox.Threading
{
    public enum ThreadProtectionEnum
    {
        Page,

        Game,
        
        Application
    }
}
