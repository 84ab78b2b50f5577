using MILATOR.Normerex.Core.Games;
using MILATOR.Normerex.Core.Menu;
using MILATOR.Normerex.Core.View;
using MILATOR.Normerex.Localization;

namespace MILATOR.Normerex.Core.Behaviours.Tool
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

        /// <summary>
        /// Enabled only during play when some tile shows its front.
        /// </summary>
        private bool IsMenuEnabled()
        {
            return !Game.IsToolRunning && Game.Progress == ProgressEnum.Play && Game.IsAnyTileFrontShowing;
        }
    }
}
