/*
 * Starts each player without shuffling: a Wordpad player at the zone map's start zone and a
 * Webgame player at the first chip bay.
 */
using MILATOR.Response.Core;
using MILATOR.Response.Webgame.Game;
using MILATOR.Response.Wordpad.Game;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerStart
{
    class AtSidePlayerStartBehaviour : InGamePlayerStartBehaviour
    {
        public AtSidePlayerStartBehaviour()
            : base(StartOfGameEnum.DontShuffle, false)
        {}   

        public override void Start(Player player)
        {
            if (player is WordpadPlayer)
            {
                Start((WordpadPlayer)player, Game.ZoneMap.Start);
            }
            
            // A player of neither type is not started.
            if (player is WebgamePlayer)
            {
                Start((WebgamePlayer)player, Game.ViewModel.ChipBays[0]);
            }
        }

    }
}
