/*
 * Wordpad game contract that extends IWordpadGame with per-player commands for navigation,
 * selection, polling, text, choice and scale submission, and paging; the signatures match the
 * player commands in IPlayerSubmitBehaviour.
 */
using MILATOR.Response.Wordpad.Game;

namespace MILATOR.Wordwall.Core.Games
{
	public interface IWordwallWordpadGame : IWordpadGame
	{
		void OnPlayerCommandNavigate (WordpadPlayer player, NavigateEnum direction);
		void OnPlayerCommandSelect (WordpadPlayer player, SelectEnum selectionChange);
		void OnPlayerCommandPoll (WordpadPlayer player, int index);
		void OnPlayerCommandSubmitText (WordpadPlayer player, string textContent, int fieldIndex);
		void OnPlayerCommandSubmitChoices (WordpadPlayer player, bool[] isChecked, int selectedIndex);
		void OnPlayerCommandSubmitScale (WordpadPlayer player, int position);
		void OnPlayerCommandPageUp (WordpadPlayer player);
		void OnPlayerCommandPageDown (WordpadPlayer player);
	}
}
