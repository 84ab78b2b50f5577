/*
 * Supplies the fixed name "Western" as the default theme.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Theme
{
    class WesternThemeBehaviour : SilentBehaviour, IThemeBehaviour
    {
        public string DefaultTheme
        {
            get { return "Western"; }
        }
    }
}
