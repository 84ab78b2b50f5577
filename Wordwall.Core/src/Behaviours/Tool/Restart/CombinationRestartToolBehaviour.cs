/*
 * Restart tool that plays the restart sound, sends the decks back through CombinationHelper and
 * re-arranges the panel. It is allowed only while any tile shows its front.
 */
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;

namespace MILATOR.Wordwall.Core.Behaviours.Tool.Restart
{
    class CombinationRestartToolBehaviour : RestartToolBehaviour
    {

        public override void Run()
        {
            this.Game.InvokeObjectEventSound(SoundEnum.GameRestart);
            this.Game.InvokeObjectEventZoom((ObjectData)null);
            CombinationHelper.ReturnToDecks(this.Game);
            this.Game.InvokePanelEventArrange();
        }

        public override bool IsRestartAllowed()
        {
            return Game.IsAnyTileFrontShowing;
        }
    }
}
