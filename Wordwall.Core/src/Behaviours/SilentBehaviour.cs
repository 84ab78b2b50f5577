/*
 * Base for behaviours. It holds the game, which only subclasses can read, and by default offers no
 * options and no theme requirements, returning null for both. Subclasses override whichever of
 * these they need.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours
{
    abstract class SilentBehaviour : IBehaviour
    {
        #region IBehaviour Members
        public virtual WordwallGame Game
        {
            protected get;
            set;
        }
        public virtual IEnumerable<GameOption> GetOptions()
        {
            return null;
        }
        public virtual ThemeCapabilities GetThemeRequirements()
        {
            return null;
        }
        #endregion
    }
}
