/*
 * Moves players' chips in joypad mode. A Wordpad player steering up, down, left or right moves to
 * the zone linked in that direction, unless they are in the lobby or the timer has run out. A
 * webgame choice moves the player's chip onto the tile at that index, provided the player is
 * registered, the index is in range and the timer is still running.
 */
using MILATOR.Response.Webgame.Game;
using MILATOR.Response.Wordpad.Game;
using MILATOR.Wordwall.Core.Games;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit
{
	class JoypadPlayerSubmitBehaviour : InactivePlayerSubmitBehaviour
	{
		public override void OnPlayerCommandNavigate(WordpadPlayer player, NavigateEnum direction)
		{
			if (player.CurrentZone.IsLobby)
			{
				return;
			}

			if (Game.IsTimerExpired)
			{
				return;
			}

			Zone newZone = null;
			// Up is the default, so any direction outside the four handled cases navigates up.
			ZoneLinkEnum keyLink = ZoneLinkEnum.Up;
			switch (direction)
			{
				case NavigateEnum.Down: keyLink = ZoneLinkEnum.Down; break;
				case NavigateEnum.Up: keyLink = ZoneLinkEnum.Up; break;
				case NavigateEnum.Left: keyLink = ZoneLinkEnum.Left; break;
				case NavigateEnum.Right: keyLink = ZoneLinkEnum.Right; break;
			}

			newZone = player.CurrentZone.GetLinkedZone(keyLink);
			// A missing link, or one that leads back to the current zone, leaves the player where
			// they are and sends no events.
			if (newZone != null && newZone != player.CurrentZone)
			{
				player.CurrentZone = newZone;
                Game.InvokePlayerEventUpdate(player);
                Game.InvokeChipEventMove(player, newZone);
			}
		}

		public override void OnWebgameCommandSubmitChoice(int choice, int? page, int playerId)
		{
			if (Game.IsTimerExpired)
			{
				return;
			}

			var player = Game.Register.FindWebgamePlayer(playerId);
			if (player != null)
			{
				// Choices outside 0 to Tiles.Count - 1 are ignored. For example, with 4 tiles only
				// choices 0 to 3 move the chip.
				if (choice >= 0 && choice < Game.ViewModel.Tiles.Count)
				{
					Game.InvokeChipEventMove(player, Game.ViewModel.Tiles[choice]);
				}
			}
		}
    }
}
