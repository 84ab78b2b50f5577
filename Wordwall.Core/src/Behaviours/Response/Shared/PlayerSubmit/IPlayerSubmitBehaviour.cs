/*
 * Player submission contract covering two routes: Wordpad commands, which identify the player by a
 * WordpadPlayer object, and webgame commands, which identify the player by an integer id. Wordpad
 * commands cover lobby, start and navigation as well as text, choice, scale and poll input;
 * webgame commands carry buzzes, text, choices, pins, sketch lines and answers that arrive already
 * marked correct or not.
 */
using MILATOR.Response.Wordpad.Game;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Webgames.Shared;
using System.Collections.Generic;
using MILATOR.Response.Webgame.Interface.Sketch;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit
{
	#region Wordpad behaviours

	internal interface IPlayerSubmitBehaviour : IBehaviour
	{
		void OnWordpadCommandLobby (WordpadPlayer player, bool dropIdentity);
		void OnWordpadCommandStart (WordpadPlayer player);
		void OnWordpadCommandNext (WordpadPlayer player);
		void OnWordpadCommandPrevious (WordpadPlayer player);
		
		void OnPlayerCommandNavigate (WordpadPlayer player, NavigateEnum direction);
		void OnPlayerCommandSelect (WordpadPlayer player, SelectEnum selectionChange);
		void OnPlayerCommandPoll (WordpadPlayer player, int index);
		void OnPlayerCommandSubmitText (WordpadPlayer player, string textContent, int fieldIndex);
		void OnPlayerCommandSubmitChoices (WordpadPlayer player, bool[] isChecked, int selectedIndex);
		void OnPlayerCommandSubmitScale (WordpadPlayer player, int position);
		void OnPlayerCommandPageUp (WordpadPlayer player);
		void OnPlayerCommandPageDown (WordpadPlayer player);

		/// <summary>
		/// Webgame submissions pass a nullable page, so a submission need not name one; the pin
		/// submission carries coordinates and an answer index instead of a page.
		/// </summary>
		void OnWebgameCommandSubmitBuzz (int? page, int playerId);
		void OnWebgameCommandSubmitText (string content, int? page, int playerId);
		void OnWebgameCommandSubmitChoice (int choice, int? page, int playerId);
		void OnWebgameCommandSubmitChoices (int[] choice, int? page, int playerId);
		void OnWebgameCommandSubmitPin (int selection, double x, double y, int answer, int playerId);
		void OnWebgameCommandSubmitSketch (SketchEnum mode, List<Line> lines, int? page, int playerId);
		void OnWebgameCommandSubmitAnswer (int index, string answer, bool isCorrect, int? page, int playerId);
	}

	#endregion
}
