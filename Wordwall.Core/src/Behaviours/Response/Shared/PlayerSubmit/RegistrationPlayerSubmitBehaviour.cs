using MILATOR.Response.Wordpad.Game;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Webgames.Shared;
using MILATOR.Response.Core;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit
{
	/// <summary>
	/// Handles lobby registration: naming, warm-start identity lookup and paging through
	/// identities.
	/// </summary>
	class RegistrationPlayerSubmitBehaviour : InactivePlayerSubmitBehaviour
	{
		public override void OnWordpadCommandLobby(WordpadPlayer player, bool dropIdentity)
		{
			if (dropIdentity)
			{
				player.DropIdentity();
			}

			// If this player is new to the game ...
			if (!player.IsLoaded)
			{
				player.IsLoaded = true;
				Game.Register.Loaded++;
			}

			// If we have a lobby then go to it.
			bool showLobby = Game.ZoneMap.Lobby != null;

			// If this player used a name-mode of warm-start and has already submitted identity,
			// miss the lobby screens, assume their identity and start the game.
			if (Game.Register.NameEntryMode == NameModeEnum.Pick && player.NameEntered)
			{
				showLobby = false;
			}

			if (showLobby)
			{
				player.CurrentZone = Game.ZoneMap.Lobby;
                Game.InvokePlayerEventUpdate(player);
			}
			else
			{
				// If game has already started, just start this player.
				if (Game.Progress == ProgressEnum.Play)
				{
					Game.OnWordpadCommandStart(player);
				}
				else
				{
					// Game not started and lobby skipped. Go to the paused-screen.
					// ... until the game starts.
					player.CurrentZone = Game.ZoneMap.Paused;
                    Game.InvokePlayerEventUpdate(player);
				}
			}
		}

		public override void OnPlayerCommandSelect(WordpadPlayer player, SelectEnum selectionChange)
		{
			// Always start the game if chipper is in lobby without identity
			if (player.IdentityChoices == null)
			{
				Game.OnWordpadCommandStart(player);
				return;
			}

			// An empty list ignores the command and sends no update.
			if (player.IdentityChoices.Length == 0)
			{
				// Ignore.
			}
			else
			{
				switch (selectionChange)
				{
					case SelectEnum.Select:
						if (player.AssumeIdentity())
						{
							// Assuming identity does not make registration work.
							Game.OnWordpadCommandStart(player);
						}
						else
						{
							// Restore full identity choices and current selection.
							Game.OnWordpadCommandLobby(player, true);
						}
						break;

					case SelectEnum.Previous:
						// With one identity there is nothing to cycle through; indices wrap around
						// in both directions.
						if (player.IdentityChoices.Length > 1)
						{
							player.IdentityIndex--;
							if (player.IdentityIndex < 0)
							{
								player.IdentityIndex = player.IdentityChoices.Length - 1;
							}
						}
						break;

					case SelectEnum.Next:
						if (player.IdentityChoices.Length > 1)
						{
							player.IdentityIndex++;
							if (player.IdentityIndex >= player.IdentityChoices.Length)
							{
								player.IdentityIndex = 0;
							}
						}
						break;
				}

				Game.InvokePlayerEventUpdate(player);
			}
		}

		public override void OnPlayerCommandSubmitText(WordpadPlayer player, string textContent, int fieldIndex)
		{
			if (player != null && player.CurrentZone != null)
			{
				if (player.CurrentZone.IsLobby)
				{
					// Text is accepted only in the lobby and only in the ways the name mode
					// allows.
					switch (Game.Register.NameEntryMode)
					{
						case NameModeEnum.Anon:
							// Player's refusal of request to identify can safely be ignored.
							break;

						case NameModeEnum.Text:
							// Field 0 is the forename and field 1 the surname; either one marks
							// the name as entered.
							if (fieldIndex == 0)
							{
								player.Forename = textContent;
								player.NameEntered = true;
							}
							if (fieldIndex == 1)
							{
								player.Surname = textContent;
								player.NameEntered = true;
							}
							break;

						case NameModeEnum.Pick:
							player.IdentityIndex = 0;
							// The index is reset before the new results arrive, so it never points
							// past a shorter list.
							player.IdentityChoices = Game.Register.SearchForIdentitiesByName(textContent);
							
							// With no matches the player stays on this screen; with matches they
							// move on to pick an identity.
							if (player.IdentityChoices == null || player.IdentityChoices.Length == 0)
							{
								player.HasSubmitted = false;
								Game.InvokePlayerEventUpdate(player);
							}
							else
							{
								player.HasSubmitted = true;
								Game.OnWordpadCommandNext(player);
							}
							break;
					}
				}
			}
		}

		public override void OnWordpadCommandNext(WordpadPlayer player)
		{
			// Moving only follows a real link to a different zone.
			Zone newZone = null;
			newZone = player.CurrentZone.GetLinkedZone(ZoneLinkEnum.Next);
			if (newZone != null && newZone != player.CurrentZone)
			{
				player.CurrentZone = newZone;
                Game.InvokePlayerEventUpdate(player);
			}
		}

		public override void OnWordpadCommandPrevious(WordpadPlayer player)
		{
			Zone newZone = null;
			newZone = player.CurrentZone.GetLinkedZone(ZoneLinkEnum.Previous);
			if (newZone != null && newZone != player.CurrentZone)
			{
				player.CurrentZone = newZone;
                Game.InvokePlayerEventUpdate(player);
			}
		}
	}
}
