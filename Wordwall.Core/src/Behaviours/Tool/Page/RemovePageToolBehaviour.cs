/*
 * Menu tool that removes the current page through the game. It is enabled only during play, while
 * no other tool runs, and when the game reports that a page can be removed.
 */
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Tool.Page
{
    class RemovePageToolBehaviour : ToolBehaviour
    {
        public override MenuCommand MenuCommand
        {
            get
            {
                return new MenuCommand(this, Resources.GameRemovePage, AlwaysVisible, IsMenuEnabled, 0);
            }
        }

        public override void Run()
        {
            Game.OnPageRemove();
        }

        /// <summary>
        /// All three conditions must hold.
        /// </summary>
        private bool IsMenuEnabled()
        {
            return !Game.IsToolRunning
                && Game.Progress == ProgressEnum.Play
                && Game.CanRemovePage;
        }
    }
}
