using MILATOR.Response.Core;
using MILATOR.Response.Webgame.Game;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Wordwall.Core.ObjectDatas;
using MILATOR.Wordwall.Core.ObjectDatas.Place;
using MILATOR.Wordwall.Core.Sound;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerStart
{
    /// <summary>
    /// Base for starts inside a running game. Players who joined before the game began are
    /// started when it begins, as StartOfGameEnum says; later ones are started as they join.
    /// </summary>
    abstract class InGamePlayerStartBehaviour : SilentBehaviour, IPlayerStartBehaviour
    {
        readonly StartOfGameEnum startOfGame;
        readonly bool isNoGame;

        protected bool hasGameStarted;

        /// <summary>
        /// isNoGame is what a started handset player's IsNoGame is set to.
        /// </summary>
        protected InGamePlayerStartBehaviour(StartOfGameEnum startOfGame, bool isNoGame)
        {
            this.startOfGame = startOfGame;
            this.isNoGame = isNoGame;
        }

        public virtual void StartOfGame()
        {
            hasGameStarted = true;
            if (startOfGame == StartOfGameEnum.DoNothing || Game.Register == null)
            {
                return;
            }
            foreach (var player in Game.Register.GetPlayersWaitingToStart())
            {
                Start(player);
            }
        }

        public abstract void Start(Player player);

        /// <summary>
        /// Starts the player on the given object: a handset player in its zone, a web player's
        /// chip on the object itself.
        /// </summary>
        public virtual void StartAt(Player player, ObjectData startObject)
        {
            if (player is WordpadPlayer)
            {
                var zone = Game.ZoneMap.FindZone(startObject);
                Start((WordpadPlayer)player, zone ?? Game.ZoneMap.Start);
            }
            if (player is WebgamePlayer)
            {
                Game.InvokeChipEventMove(player, startObject);
                Game.InvokeObjectEventSound(SoundEnum.ChipAppear, player);
            }
        }

        protected void Start(WordpadPlayer player, Zone startZone)
        {
            player.IsNoGame = isNoGame;
            // An anonymous player is treated as having entered no name.
            player.NameEntered = !PlayerHelper.IsAnonymous(player);
            player.CurrentZone = startZone;
            Game.InvokePlayerEventUpdate(player);
        }

        protected void Start(WebgamePlayer player, ChipBayData chipBay)
        {
            Game.InvokeChipEventMove(player, chipBay);
            Game.InvokeObjectEventSound(SoundEnum.ChipAppear, player);
        }
    }
}
