/*
 * Supplies the fixed name "Cork" as the default theme.
 */
namespace MILATOR.Wordwall.Core.Behaviours.Theme
{
    class CorkThemeBehaviour : SilentBehaviour, IThemeBehaviour
    {
        public string DefaultTheme
        {
            get { return "Cork"; }
        }
    }
}
