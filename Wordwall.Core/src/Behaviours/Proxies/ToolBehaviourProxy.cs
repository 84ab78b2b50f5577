using System;
using MILATOR.Wordwall.Core.Behaviours.Tool;
using MILATOR.Wordwall.Core.Menu;

namespace MILATOR.Wordwall.Core.Behaviours.Proxies
{
    /// <summary>
    /// Passes the tool through only while the predicate is true. When inactive, Run does nothing
    /// and the menu entry is neither visible nor enabled.
    /// </summary>
    internal class ToolBehaviourProxy : BehaviourProxy, IToolBehaviour
    {
        readonly Func<bool> activePredicate;
        readonly IToolBehaviour behaviour;

        public ToolBehaviourProxy(IToolBehaviour behaviourIn, Func<bool> activePredicateIn)
            : base(behaviourIn)
        {
            this.behaviour = behaviourIn;
            this.activePredicate = activePredicateIn;
        }

        public void Run()
        {
            if (activePredicate()) behaviour.Run();
        }

        public MenuCommand MenuCommand
        {
            get { return new MenuCommand(behaviour.MenuCommand, activePredicate); }
        }
    }
}
