/*
 * Declares the commands a game accepts from Wordpad handsets and the set of links between display
 * zones. Join and update requests identify the device node, while the remaining commands identify
 * the player.
 */
namespace MILATOR.Response.Wordpad.Game
{
	public interface IWordpadGame
	{
		void OnWordpadCommandJoinSession (Device.WordpadDeviceNode node, bool isFirstAttempt);

		void OnWordpadCommandRequestUpdate(Device.WordpadDeviceNode node);

        void OnWordpadCommandReload(WordpadPlayer player);

        void OnWordpadCommandLoad(WordpadPlayer player);

        void OnWordpadCommandLobby(WordpadPlayer player, bool dropIdentity);

        void OnWordpadCommandStart(WordpadPlayer player);

        void OnWordpadCommandNext(WordpadPlayer player);

        void OnWordpadCommandPrevious(WordpadPlayer player);
	}

    /// <summary>
    /// Values run 0 to 9 in declared order: four directions, then Next/Previous, Pause/Resume and
    /// entering or leaving a cul-de-sac.
    /// </summary>
    public enum ZoneLinkEnum
    {
        Up,
        Down,
        Left,
        Right,

        Next,
        Previous,

        Pause,
        Resume,

        EnterCulDeSac,
        LeaveCulDeSac
    }
}
