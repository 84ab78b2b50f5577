using System;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;

namespace MILATOR.Wordwall.Core.Behaviours.Proxies
{
    /// <summary>
    /// A tool proxy that is itself a restart tool, so the game still finds a restart tool added
    /// with an activation context and runs it from Restart while the predicate is true.
    /// </summary>
    internal class RestartToolBehaviourProxy : ToolBehaviourProxy, IRestartToolBehaviour
    {
        public RestartToolBehaviourProxy(IRestartToolBehaviour behaviourIn, Func<bool> activePredicateIn)
            : base(behaviourIn, activePredicateIn)
        {
        }
    }
}
