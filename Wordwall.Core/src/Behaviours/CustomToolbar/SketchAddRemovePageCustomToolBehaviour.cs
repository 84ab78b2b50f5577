/*
 * Shows a toolbar with add-page and remove-page commands whose availability comes from the game's
 * CanAddPage and CanRemovePage.
 */
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Localization;
using System.Collections.Generic;

namespace MILATOR.Wordwall.Core.Behaviours.CustomToolbar
{
    class SketchAddRemovePageCustomToolBehaviour : SilentBehaviour, ICustomToolbarBehaviour
    {
        /// <summary>
        /// Kept from Initialize so the same command list can be shown again after each page change.
        /// AddPage and RemovePage rely on Initialize having run first.
        /// </summary>
        private List<IMenuCommand> commands;
        #region ICustomToolbarBehaviour Members
        public void Initialize()
        {
            commands = new List<IMenuCommand>();
            // The availability checks are passed as methods rather than as values, so they are not
            // fixed when the command is created.
            commands.Add(new MenuCommand(Resources.GameAddPage, AddPage, CanAddPage));
            commands.Add(new MenuCommand(Resources.GameRemovePage, RemovePage, CanRemovePage));

            Game.InvokeGameEventShowToolbar(commands);
        }

        private void AddPage()
        {
            Game.OnPageAdd();
            Game.InvokeGameEventShowToolbar(commands);
        }
        private void RemovePage()
        {
            Game.OnPageRemove();
            Game.InvokeGameEventShowToolbar(commands);
        }
        private bool CanAddPage()
        {
            return Game.CanAddPage;
        }
        private bool CanRemovePage()
        {
            return Game.CanRemovePage;
        }
        #endregion

    }
}
