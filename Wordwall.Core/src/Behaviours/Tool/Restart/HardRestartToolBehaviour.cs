/*
 * Restart tool that plays the restart sound and then calls the game's hard restart. It is always
 * allowed.
 */
using MILATOR.Wordwall.Core.Sound;

namespace MILATOR.Wordwall.Core.Behaviours.Tool.Restart
{
    class HardRestartToolBehaviour : RestartToolBehaviour
    {
        public override void Run()
        {
            this.Game.InvokeObjectEventSound(SoundEnum.GameRestart);
            this.Game.HardRestart();
        }

        public override bool IsRestartAllowed()
        {
            return true;
        }
    }
}
