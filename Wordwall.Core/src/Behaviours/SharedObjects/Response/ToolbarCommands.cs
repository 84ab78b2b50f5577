/*
 * Holds a list of toolbar menu commands that starts empty; the list can be filled in place or
 * replaced through the public setter.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Core.Menu;

namespace MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response
{
    internal class ToolbarCommands
    {
        public ToolbarCommands()
        {
            this.Commands = new List<IMenuCommand>();
        }
    
        public List<IMenuCommand> Commands { get; set; }
    }
}
