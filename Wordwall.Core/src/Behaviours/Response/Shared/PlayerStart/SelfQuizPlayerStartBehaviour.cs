/*
 * Switches the poll to individual results before the base start of game. It then places each
 * joining chip by page: onto tile (0, 0) on page 0, to the left on page 1, nowhere on other pages,
 * with an appear sound.
 */
using MILATOR.Response.Core;
using MILATOR.Wordwall.Core.Behaviours.Helpers;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.Sound;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerStart
{
    class SelfQuizPlayerStartBehaviour : AtSidePlayerStartBehaviour
    {
        public SelfQuizPlayerStartBehaviour()
            : base()
        { }

        public override void StartOfGame()
        {
            Game.InvokeGameEventPollStatusChanged(PollEnum.IndividualResults, null);
            base.StartOfGame();
        }

        public override void Start(Player player)
        {
            // Players joining before the game starts get no chip and no sound.
            if (!hasGameStarted)
            {
                return;
            }
            if (Game.PageIndex == 0)
            {
                Game.InvokeChipEventMove(player, Game.ViewModel.GetTile(0, 0));
            }
            else if (Game.PageIndex == 1)
            {
                Game.InvokeChipEventMoveLeft(player);
            }

            Game.InvokeObjectEventSound(SoundEnum.ChipAppear, player);
        }
    }
}
