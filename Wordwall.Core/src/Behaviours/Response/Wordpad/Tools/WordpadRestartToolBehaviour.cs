/*
 * Restart for wordpad games. It is always allowed, and running it clears each registered wordpad
 * player's game data and then sends that player a start command.
 */
using MILATOR.Response.Wordpad.Game;
using MILATOR.Wordwall.Core.Behaviours.Tool.Restart;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Wordpad.Tools
{
    class WordpadRestartToolBehaviour : RestartToolBehaviour
    {
        public override bool IsRestartAllowed()
        {
            return true;
        }

        public override void Run()
        {
            foreach (WordpadPlayer player in Game.Register.WordpadPlayers)
            {
                // Clearing comes before the start command, so the start runs against a player with
                // no earlier game data.
                player.ClearGameData();
                Game.OnWordpadCommandStart(player);
            }
        }
    }
}
