using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Tool.Page
{
    internal class AddPageToolBehaviour : ToolBehaviour
    {
        public override MenuCommand MenuCommand
        {
            get
            {
                return new MenuCommand(this, Resources.GameAddPage, AlwaysVisible, IsMenuEnabled, 8);
            }
        }

        public override void Run()
        {
            Game.OnPageAdd();
        }

        // Not running the tool PLUS is in 'Play' mode, this means not during game fading in or out
        private bool IsMenuEnabled() => !Game.IsToolRunning && Game.Progress == ProgressEnum.Play && Game.CanAddPage;
    }
}
