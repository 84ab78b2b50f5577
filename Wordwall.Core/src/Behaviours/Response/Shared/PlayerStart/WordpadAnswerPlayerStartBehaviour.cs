using MILATOR.Response.Core;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response;
using MILATOR.Wordwall.Core.Behaviours.SharedObjects.Response.Wordpad2;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerStart
{
    /// <summary>
    /// Handset players of the joypad answer games start on the first tile they have not yet
    /// answered, so a player who rejoins carries on where they were; a player with nothing left
    /// to answer goes to the game-over zone.
    /// </summary>
    class WordpadAnswerPlayerStartBehaviour : InGamePlayerStartBehaviour
    {
        private readonly WordpadAnswerGameMap gameMap;

        public WordpadAnswerPlayerStartBehaviour(WordpadAnswerGameMap gameMap)
            : base(StartOfGameEnum.DontShuffle, false)
        {
            this.gameMap = gameMap;
        }

        public override void Start(Player player)
        {
            var wordpadPlayer = player as WordpadPlayer;
            if (wordpadPlayer == null)
            {
                return;
            }
            foreach (var tile in Game.ViewModel.Tiles)
            {
                if (gameMap.GetStatus(wordpadPlayer, tile) == AnswerStatusEnum.Ready)
                {
                    Start(wordpadPlayer, Game.ZoneMap.FindZone(tile) ?? Game.ZoneMap.Start);
                    return;
                }
            }
            Start(wordpadPlayer, Game.ZoneMap.GameOver);
        }
    }
}
