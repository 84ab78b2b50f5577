/*
 * Starts players in a no-game mode. A Wordpad player is flagged IsNoGame, marked as having entered
 * a name unless PlayerHelper treats them as anonymous, placed in the zone map's start zone and
 * sent a player update. Webgame players are routed to an overload that does nothing, and
 * StartOfGame and StartAt do nothing either.
 */
using MILATOR.Response.Core;
using MILATOR.Response.Webgame.Game;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Wordwall.Core.ObjectDatas;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerStart
{
    class NoGamePlayerStartBehaviour : SilentBehaviour, IPlayerStartBehaviour
    {
        public void StartOfGame()
        {
        }

        public void Start(Player player)
        {
            if (player is WordpadPlayer)
            {
                Start((WordpadPlayer)player, Game.ZoneMap.Start);
            }

            if (player is WebgamePlayer)
            {
                Start((WebgamePlayer)player, (ObjectData)null);
            }
        }

        public void StartAt(Player player, ObjectData startObject)
        {
        }

        protected void Start(WordpadPlayer player, Zone startZone)
        {
            player.IsNoGame = true;
            // NameEntered is set on every start, so a named player skips name entry while an
            // anonymous player is reset to false.
            player.NameEntered = !PlayerHelper.IsAnonymous(player);
            player.CurrentZone = startZone;
            Game.InvokePlayerEventUpdate(player);
        }

        protected void Start(WebgamePlayer player, ObjectData startObject)
        {
        }
    }
}
