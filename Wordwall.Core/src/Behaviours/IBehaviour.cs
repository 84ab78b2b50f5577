/*
 * Base contract that the other behaviour interfaces extend: each receives its game through a
 * write-only property and reports its options and theme requirements.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours
{
    public interface IBehaviour
	{
		WordwallGame Game { set; }
        IEnumerable<GameOption> GetOptions();
		ThemeCapabilities GetThemeRequirements();
	}
}
