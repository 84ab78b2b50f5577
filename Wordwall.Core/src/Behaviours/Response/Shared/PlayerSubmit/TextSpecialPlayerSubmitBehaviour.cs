/*
 * Lets a player step through special pages with page up and page down, wrapping at both ends, and
 * switch them between -1 and page 0 with next. Every other command stays ignored by the base
 * class. Each handler returns early once the player is in the game-over zone, and otherwise sends
 * the game an update event for that player.
 */
using MILATOR.Response.Wordpad.Game;
using MILATOR.Wordwall.Core.Interface.Wordpad2.Units;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit
{
    class TextSpecialPlayerSubmitBehaviour : InactivePlayerSubmitBehaviour
    {
        /// <summary>
        /// The same instance is passed as the payload of every update event this behaviour raises.
        /// </summary>
        private readonly object dummyObject = new object();

        public override void OnPlayerCommandPageUp(WordpadPlayer player)
        {
            if (player.CurrentZone == Game.ZoneMap.GameOver)
            {
                return;
            }

            // This is a forward wrap. If SpecialPages were 3, page 2 becomes (2+1)%3 = 0, and -1
            // becomes 0.
            player.SpecialPage = (player.SpecialPage + 1) % SpecialWordpadInterfaceUnit.SpecialPages;
            Game.InvokePlayerEventUpdate(player, dummyObject);
        }

        public override void OnPlayerCommandPageDown(WordpadPlayer player)
        {
            if (player.CurrentZone == Game.ZoneMap.GameOver)
            {
                return;
            }

            // Adding SpecialPages before subtracting keeps the left operand non-negative, so page
            // 0 wraps to the last page instead of -1. With 3 pages, (0+3-1)%3 = 2.
            player.SpecialPage = (player.SpecialPage + SpecialWordpadInterfaceUnit.SpecialPages - 1) % SpecialWordpadInterfaceUnit.SpecialPages;
            Game.InvokePlayerEventUpdate(player, dummyObject);
        }

        public override void OnWordpadCommandNext(WordpadPlayer player)
        {
            if (player.CurrentZone == Game.ZoneMap.GameOver)
            {
                return;
            }

            // From -1 the player goes to page 0. From any other page, including one reached by
            // paging, the player goes back to -1.
            if (player.SpecialPage == -1)
            {
                player.SpecialPage = 0;
            }
            else
            {
                player.SpecialPage = -1;
            }

            Game.InvokePlayerEventUpdate(player, dummyObject);
        }
    }
}
