/*
 * Adds an always-visible menu command whose Run calls Game.ShowEliminated with sound;
 * IsMenuEnabled enables it only while no tool runs, the game is in Play and some tile is
 * eliminated.
 */
using MILATOR.Wordwall.Core.Menu;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Tool
{
    /// <summary>
    /// tool to restore all eliminated tiles.
    /// </summary>
    internal class RestoreEliminatedToolBehaviour : ToolBehaviour
    {
        public override MenuCommand MenuCommand
        {
            get
            {
                // A new MenuCommand is built on each read.
                return new MenuCommand(this, Localization.Resources.GameMenuRestore,
                    AlwaysVisible, IsMenuEnabled,
                    9);
            }
        }

        public override void Run()
        {
            Game.ShowEliminated(PlaySoundEnum.Play);
        }

        private bool IsMenuEnabled ()
        {
 	        return !Game.IsToolRunning && Game.Progress == Games.ProgressEnum.Play
            && Game.IsAnyTileEliminated;
        }
    }
}
