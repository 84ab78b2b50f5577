/*
 * Wraps a menu action with a name, a function key and predicates that decide visibility and
 * enablement. The predicates are evaluated on every read of IsVisible or IsEnabled, so any state
 * they close over is seen as it is at that moment. The action can come from a tool, a plain
 * delegate, or a delegate that receives the command itself. A command can also be derived from
 * another one and gated by an extra condition.
 */
using System;
using MILATOR.Wordwall.Core.Behaviours.Tool;

namespace MILATOR.Wordwall.Core.Menu
{
    internal class MenuCommand : IMenuCommand
    {
        public MenuCommand()
        {
            Name = null;
        }

        public MenuCommand(MenuCommand command, Func<bool> activePredicate)
        {
            Action = command.Action;
            Name = command.Name;
            // The copy calls the source command's predicates and activePredicate each time, so it
            // is visible or enabled only while both hold.
            visibilityPredicate = new Func<bool>(() => command.visibilityPredicate() && activePredicate());
            enablePredicate = new Func<bool>(() => command.enablePredicate() && activePredicate());
            FunctionKey = command.FunctionKey;
        }

        public MenuCommand(IToolBehaviour tool, string name, Func<bool> visibilityPredicate, Func<bool> enablePredicate, int functionKey = 0)
        {
            Action = new Action(() => tool.Run());
            Name = name;
            this.visibilityPredicate = visibilityPredicate;
            this.enablePredicate = enablePredicate;
            FunctionKey = functionKey;
        }

        public MenuCommand(string name, Action action = null, bool isEnabled = true)
        {
            Name = name;
            Action = action;
            // isEnabled is captured once, so enablement never changes after construction.
            enablePredicate = new Func<bool>(() => isEnabled);
            visibilityPredicate = new Func<bool>(() => true);
            FunctionKey = 0;
        }

        public MenuCommand(string name, Action<IMenuCommand> action, bool isEnabled = true)
        {
            Name = name;
            // Hands this command to the handler when the action runs.
            Action = new Action(() => action(this));
            enablePredicate = new Func<bool>(() => isEnabled);
            visibilityPredicate = new Func<bool>(() => true);
            FunctionKey = 0;
        }

        public MenuCommand(string name, Action action, Func<bool> enablePredicate)
        {
            Name = name;
            Action = action;
            this.enablePredicate = enablePredicate;
            visibilityPredicate = new Func<bool>(() => true);
            FunctionKey = 0;
        }

        public Action Action { get; private set; }

        public int FunctionKey { get; private set; }

        public string Name { get; private set; }

        public bool IsVisible
        {
            get
            {
                return visibilityPredicate();
            }
        }

        public bool IsEnabled
        {
            get
            {
                return enablePredicate();
            }
        }

        private readonly Func<bool> enablePredicate;
        private readonly Func<bool> visibilityPredicate;
    }
}
