/*
 * Menu tool that switches the game to a fixed panel index. Its entry is enabled only while a
 * different panel is active.
 */
using MILATOR.Wordwall.Core.Menu;

namespace MILATOR.Wordwall.Core.Behaviours.Tool
{
    /// <summary>
    /// choice panel, change thing panel!
    /// </summary>
    internal class SwitchPanelToolBehaviour : ToolBehaviour
    {
        private readonly int panel;
        private readonly string label;

        public SwitchPanelToolBehaviour(string label, int panel)
        {
            this.label = label;
            this.panel = panel;
        }

        public override MenuCommand MenuCommand
        {
            get
            {
                return new MenuCommand(
                    this,
                    label,
                    AlwaysVisible, () => GetPanelIndex() != this.panel);
            }
        }

        /// <summary>
        /// Counts the panels that come before the active panel. If no panel matches, the result is
        /// the panel count, for example 3 when there are three panels.
        /// </summary>
        private int GetPanelIndex()
        {
            var i = 0;
            foreach (var objectPanel in Game.ObjectPanels)
            {
                if (objectPanel == Game.ActiveObjectPanel)
                {
                    break;
                }
                i++;
            }
            return i;
        }

        public override void Run()
        {
            Game.InvokePanelEventSwitch(panel);
        }
    }
}
