using MILATOR.Response.Core;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerStart
{
    /// <summary>
    /// Players start on the tiles themselves, spread one per tile by chip number (wrapping round
    /// when there are more players than tiles): a web player's chip sits on its tile, a handset
    /// player starts in that tile's zone.
    /// </summary>
    class OnTilePlayerStartBehaviour : InGamePlayerStartBehaviour
    {
        public OnTilePlayerStartBehaviour()
            : base(StartOfGameEnum.DontShuffle, false)
        {
        }

        public override void Start(Player player)
        {
            var tiles = Game.ViewModel.Tiles;
            if (tiles.Count == 0)
            {
                return;
            }
            // The teacher's clicker has chip 0, so it wraps round to the last tile.
            StartAt(player, tiles[((player.ChipId - 1) % tiles.Count + tiles.Count) % tiles.Count]);
        }
    }
}
