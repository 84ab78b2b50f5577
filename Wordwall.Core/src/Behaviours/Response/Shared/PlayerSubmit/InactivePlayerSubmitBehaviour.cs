/*
 * An abstract base that implements every player, webgame and wordpad command as an empty virtual
 * method, so each command is dropped unless a subclass overrides it. Subclasses override only the
 * handlers they need, and the rest stay no-ops. The summary below describes it as ignoring
 * commands until the game starts, but nothing in this class checks game state: the handlers do
 * nothing in every state.
 */
using MILATOR.Response.Wordpad.Game;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.View;
using MILATOR.Wordwall.Core.Interface.Wordpad2;
using MILATOR.Webgames.Shared;
using MILATOR.Response.Webgame;
using System.Collections.Generic;
using MILATOR.Response.Webgame.Interface.Sketch;

namespace MILATOR.Wordwall.Core.Behaviours.Response.Shared.PlayerSubmit
{
    /// <summary>
    /// Ignore commands until the game has started.
    /// </summary>
    abstract class InactivePlayerSubmitBehaviour : SilentBehaviour, IPlayerSubmitBehaviour
    {
        #region IPlayerSubmitBehaviour Members

        /// <summary>
        /// Wordpad handlers receive the WordpadPlayer object itself. The webgame handlers further
        /// down identify the sender only by an int playerId and, for most of them, an optional
        /// page.
        /// </summary>
        public virtual void OnPlayerCommandNavigate(WordpadPlayer player, NavigateEnum direction)
        {
        }

        public virtual void OnPlayerCommandSelect(WordpadPlayer player, SelectEnum selectionChange)
        {
        }

        public virtual void OnPlayerCommandPoll(WordpadPlayer player, int index)
        {
        }

        public virtual void OnPlayerCommandSubmitText(WordpadPlayer player, string textContent, int fieldIndex)
        {
        }

        public virtual void OnPlayerCommandSubmitChoices(WordpadPlayer player, bool[] isChecked, int selectedIndex)
        {
        }

        public virtual void OnPlayerCommandSubmitScale(WordpadPlayer player, int position)
        {
        }

        public virtual void OnPlayerCommandPageUp(WordpadPlayer player)
        {
        }

        public virtual void OnPlayerCommandPageDown(WordpadPlayer player)
        {
        }

        /// <summary>
        /// Each webgame submit carries a nullable page, so a caller may send no page at all.
        /// </summary>
        public virtual void OnWebgameCommandSubmitBuzz(int? page, int playerId)
        {
        }

        public virtual void OnWebgameCommandSubmitText(string content, int? page, int playerId)
        {
        }

        public virtual void OnWebgameCommandSubmitChoice(int choice, int? page, int playerId)
        {
        }

        public virtual void OnWebgameCommandSubmitChoices(int[] choice, int? page, int playerId)
        {
        }

        public virtual void OnWebgameCommandSubmitSketch(SketchEnum mode, List<Line> lines, int? page, int playerId)
        {
        }

        public virtual void OnWebgameCommandSubmitAnswer(int index, string answer, bool isCorrect, int? page, int playerId)
        {
        }

        /// <summary>
        /// Unlike the other webgame submits, the pin handler takes no page argument, only the
        /// selection, coordinates, answer and player id.
        /// </summary>
        public virtual void OnWebgameCommandSubmitPin(int selection, double x, double y, int answer, int playerId)
        {
        }

        /// <summary>
        /// Lobby, start, next and previous are also no-ops here. TextSpecialPlayerSubmitBehaviour
        /// overrides next to toggle the special page.
        /// </summary>
        public virtual void OnWordpadCommandLobby(WordpadPlayer player, bool dropIdentity)
        {
        }

        public virtual void OnWordpadCommandStart(WordpadPlayer player)
        {
        }

        public virtual void OnWordpadCommandNext(WordpadPlayer player)
        {
        }

        public virtual void OnWordpadCommandPrevious(WordpadPlayer player)
        {
        }

        #endregion
    }
}
