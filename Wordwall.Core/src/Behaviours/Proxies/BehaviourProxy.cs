/*
 * Base class for wrappers around an IBehaviour. It holds the wrapped behaviour and passes the game
 * assignment, option list and theme requirements straight through to it, leaving subclasses to
 * intercept the other members.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.GameOptions;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Proxies
{
    internal abstract class BehaviourProxy : IBehaviour
    {
        public IBehaviour Behaviour { get; private set; }

        protected BehaviourProxy(IBehaviour behaviourIn)
        {
            Behaviour = behaviourIn;
        }
        
        public WordwallGame Game
        {
            set { Behaviour.Game = value; }
        }

        public IEnumerable<GameOption> GetOptions()
        {
            return Behaviour.GetOptions();
        }

        public ThemeCapabilities GetThemeRequirements()
        {
            return Behaviour.GetThemeRequirements();
        }
    }
}
