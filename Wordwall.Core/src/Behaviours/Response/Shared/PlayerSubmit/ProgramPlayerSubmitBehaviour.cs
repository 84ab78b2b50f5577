using MILATOR.Response.Wordpad.Game;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit
{
    /// <summary>
    /// Sends lobby entrants straight into the activity, with no lobby wait.
    /// </summary>
    class ProgramPlayerSubmitBehaviour : InactivePlayerSubmitBehaviour
    {
        public override void OnWordpadCommandLobby(WordpadPlayer player, bool dropIdentity)
        {
            // Immediately start the activity when a player enters the lobby.
            Game.OnWordpadCommandStart(player);
        }
    }
}
