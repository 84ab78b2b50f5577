/*
 * Supplies the fixed name "Casino" as the default theme.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Theme
{
    class CasinoThemeBehaviour : SilentBehaviour, IThemeBehaviour
    {
        public string DefaultTheme
        {
            get { return "Casino"; }
        }
    }
}
