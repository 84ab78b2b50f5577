using MILATOR.Normerex.Core.Games;
using MILATOR.Normerex.Core.Menu;
using MILATOR.Normerex.Core.View;
using MILATOR.Normerex.Localization;

namespace MILATOR.Normerex.Core.Behaviours.Tool
{
	class ShowFrontsToolBehaviour : ToolBehaviour
	{
        public override MenuCommand MenuCommand
        {
            get { return new MenuCommand(this, Resources.GameMenuFronts, AlwaysVisible, IsMenuEnabled, 3); }
        }

		public override void Run()
		{
			Game.ShowTileFronts(PlaySoundEnum.Play);
		}

        /// <summary>
        /// Enabled only during play when some tile shows its back.
        /// </summary>
        private bool IsMenuEnabled()
        {
            return !Game.IsToolRunning && Game.Progress == ProgressEnum.Play && Game.IsAnyTileBackShowing;
        }
    }
}
