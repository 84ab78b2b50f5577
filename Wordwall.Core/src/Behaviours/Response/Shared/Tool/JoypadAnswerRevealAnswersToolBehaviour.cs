/*
 * A reveal tool for joypad-answer games. It unobscures everything, posts a permanent stopped
 * message, plays the reveal sound, tells webgame players the game has stopped, and shows tile
 * backs without a sound. Reveal is always allowed from this class's side.
 */
using MILATOR.Webgames.Shared;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.Sound;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Core.Behaviours.Tool;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.Tool
{
    class JoypadAnswerRevealAnswersToolBehaviour : RevealAnswersToolBehaviour
    {
        public override void Run()
        {
            Game.UnobscureAll();

            Game.InvokeGameEventDisplayProgress(Resources.GamePollStopped, DisplayProgressEnum.HighPriorityPermanent);
            Game.InvokeObjectEventSound(SoundEnum.GameReveal);
            Game.InvokeWebgameCommandGameStatus(GameStatusEnum.Stopped);
            Game.ShowTileBacks(PlaySoundEnum.Silent);
        }

        protected override bool IsRevealAnswersAllowed()
        {
            return true;
        }
    }
}
