/*
 * Menu tool that calls Game.ShowTileBacks with sound. It is enabled only while the game is in
 * play, no other tool is running and at least one tile is showing its front.
 */
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;

namespace MILATOR.Wordwall.Core.Behaviours.Tool
{
	class ShowBacksToolBehaviour : ToolBehaviour
	{
        public override MenuCommand MenuCommand
        {
            get { return new MenuCommand(this, Resources.GameMenuBacks, AlwaysVisible, IsMenuEnabled, 4); }
        }

		public override void Run()
		{
			Game.ShowTileBacks(PlaySoundEnum.Play);    			 
		}

        private bool IsMenuEnabled()
        {
            return !Game.IsToolRunning && Game.Progress == ProgressEnum.Play && Game.IsAnyTileFrontShowing;
        }
    }
}
