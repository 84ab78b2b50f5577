/*
 * Puts each Wordpad player into the first zone of the zone map and sends a player update. Other
 * player types, StartOfGame and StartAt do nothing.
 */
using MILATOR.Response.Core;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Wordwall.Core.ObjectDatas;


namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerStart
{
    class ProgramPlayerStartBehaviour : SilentBehaviour, IPlayerStartBehaviour
    {
        public void StartOfGame()
        {
        }

        public void Start(Player player)
        {
            if (player is WordpadPlayer)
            {
                var wordpadPlayer = (WordpadPlayer)player;
                // The zone map must hold at least one zone, because an empty Zones collection
                // makes this index throw.
                wordpadPlayer.CurrentZone = Game.ZoneMap.Zones[0];
                Game.InvokePlayerEventUpdate(wordpadPlayer);
            }
        }

        public void StartAt(Player player, ObjectData startObject)
        {
        }
    }
}
